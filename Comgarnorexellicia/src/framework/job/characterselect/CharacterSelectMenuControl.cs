/*
 * Runs the character-select scene as separate jobs, each returning true. The menu jobs hand
 * control and drawing to the scene's sMenu. The land and skydome jobs step the animations of the
 * static field's objects, or render them with the transform given at construction.
 * PlayerCharactersUpdate moves the selected character to centerPoint and sends the others back to
 * their basePositions slot, where they sit down. PlayerCharactersView and ShadowView then draw the
 * characters and their shadows at those positions. Each job that reads drawCharacters does nothing
 * while that array is null, and every job skips null slots.
 */
using Job = com.garnorex.ellicia.framework.job.Job;
using GameThread = com.garnorex.ellicia.GameThread;
using CharacterSelectScene = com.garnorex.ellicia.framework.scene.CharacterSelectScene;

namespace com.garnorex.ellicia.framework.job.characterselect {
    public class CharacterSelectMenuControl : Job {

        private CharacterSelectScene cs;

        public string errorName() {
            return "CharacterSelectMenuControl";
        }

        public CharacterSelectMenuControl(CharacterSelectScene c) : base() {
            cs = c;
        }

        public bool onExecute(GameThread gt) {
            cs.sMenu.control();
            return true;
        }

    }
    public class CharacterSelectMenuView : Job {

        private CharacterSelectScene cs;

        public string errorName() {
            return "CharacterSelectMenuView";
        }

        public CharacterSelectMenuView(CharacterSelectScene c) : base() {
            cs = c;
        }

        public bool onExecute(GameThread gt) {
            cs.sMenu.draw(gt.g);
            return true;
        }

    }
    public class FLandsUpdate : Job {

        public string errorName() {
            return "FlandsUpdate";
        }

        public bool onExecute(GameThread gt) {
            for (int i = 0; i < CharacterSelectScene.field.fLands.Length; i++) {
                if (CharacterSelectScene.field.fLands[i] != null) {
                    CharacterSelectScene.field.fLands[i].stepAnimation();
                }
            }
            return true;
        }
    }
    public class FLandsView : Job {

        private com.tordetra.ui.util3d.Transform view;

        public string errorName() {
            return "FlandsView";
        }

        public FLandsView(com.tordetra.ui.util3d.Transform t) : base() {
            view = t;
        }

        public bool onExecute(GameThread gt) {
            // Renders only the field's lands of TYPE_FLAND, casting gt.g to Graphics3D and using
            // the stored view transform.
            CharacterSelectScene.field.renderLands((com.tordetra.ui.graphics3d.Graphics3D) gt.g, com.garnorex.ellicia.field.Field.TYPE_FLAND, null, view);
            return true;
        }

    }
    public class PlayerCharactersUpdate : Job {

        private CharacterSelectScene csScene;

        public string errorName() {
            return "PlayerCharacterUpdate";
        }

        public PlayerCharactersUpdate(CharacterSelectScene css) : base() {
            csScene = css;
        }

        /// <summary>
        /// Handles each non-null slot in turn: it builds and fuses the model, advances or swaps the
        /// action, picks a footstep target, then sets the motion and moves the character.
        /// </summary>
        public bool onExecute(GameThread gt) {
            if (csScene.drawCharacters == null) {
                return true;
            }
            for (int i = 0; i < csScene.drawCharacters.Length; i++) {
                if (csScene.drawCharacters[i] != null) {
                    com.garnorex.ellicia.character.OtherPlayerCharacter op = csScene.drawCharacters[i];
                    com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) op.model;
                    com.garnorex.ellicia.character.motion.PCMotion motion = (com.garnorex.ellicia.character.motion.PCMotion) op.motion;
                    model.create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_PC);
                    model.fusion();
                    // An action whose update returns true is finished and cleared. A reserved
                    // action then takes its place, and create is called before its first update.
                    if (op.action != null && op.action.update()) {
                        op.action = null;
                    }
                    if (op.action == null && op.reserveAction != null) {
                        op.action = op.reserveAction;
                        op.action.create();
                        op.reserveAction = null;
                    }
                    if (csScene.sMenu.getSelectCharacter() == i) {
                        // The selected slot gets a footstep to centerPoint only when it has none
                        // and its X or Z differs from the center; Y is not compared.
                        if (op.footstep == null && (op.position.getX() != csScene.centerPoint.getX() || op.position.getZ() != csScene.centerPoint.getZ())) {
                            op.footstep = generateBase(op, csScene.centerPoint);
                        }
                    } else {
                        // For any other slot with no footstep, a character away from its base gets
                        // a footstep home. A character at its base with no action gets
                        // SitdownAction reserved.
                        if (op.footstep == null) {
                            if (op.position.getX() != csScene.basePositions[i].getX() || op.position.getZ() != csScene.basePositions[i].getZ()) {
                                op.footstep = generateBase(op, csScene.basePositions[i]);
                            } else if (op.action == null) {
                                op.reserveAction = new com.garnorex.ellicia.character.action.SitdownAction(op);
                            }
                        } else if (op.action == null) {
                            // An existing footstep is replaced by one to the base while no action
                            // runs, so a character walking to the center turns back once another
                            // is selected.
                            op.footstep = generateBase(op, csScene.basePositions[i]);
                        }
                    }
                    // With no footstep, the character faces 0 and plays the wait motion. With a
                    // footstep during an action, a sitting character gets StandupAction reserved,
                    // and no movement happens until the action ends.
                    if (op.footstep == null) {
                        op.degree = 0.0f;
                        motion.set(com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL);
                        motion.setActiveActionIndex(com.garnorex.ellicia.master.MasterData.PC_MOTION_TABLE.wait);
                    } else if (op.action != null) {
                        if (op.action is com.garnorex.ellicia.character.action.SitdownAction) {
                            op.reserveAction = new com.garnorex.ellicia.character.action.StandupAction(op);
                        }
                    } else {
                        // The step is RUNNING_SPEED times the elapsed seconds. After moving, Y is
                        // pinned to the start height, so the height map does not change the
                        // character's height here.
                        float addX = com.garnorex.ellicia.config.CharacterConfig.RUNNING_SPEED * Ellicia.gameThread.elapseTimeBySec;
                        op.moveFootstep(CharacterSelectScene.field.hmap, addX);
                        op.position.setY(com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y);
                        if (op.footstep == null) {
                            op.isMove = false;
                            op.degree = 0.0f;
                        } else {
                            // Movement stops and the next footstep is taken only when X and Z
                            // exactly match the footstep's coordinates.
                            if (op.position.getX() == op.footstep.x && op.position.getZ() == op.footstep.z) {
                                op.isMove = false;
                                op.degree = 0.0f;
                                op.footstep = op.footstep.next;
                            }
                        }
                        if (op.isMove) {
                            motion.set(com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL);
                            motion.setActiveActionIndex(com.garnorex.ellicia.master.MasterData.PC_MOTION_TABLE.run);
                        } else {
                            motion.set(com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL);
                            motion.setActiveActionIndex(com.garnorex.ellicia.master.MasterData.PC_MOTION_TABLE.wait);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a single footstep at pos, facing 0.
        /// </summary>
        private com.garnorex.ellicia.character.log.Footstep generateBase(com.garnorex.ellicia.character.CharacterBase ch, com.tordetra.ui.util3d.Vector3D pos) {
            com.garnorex.ellicia.character.log.Footstep f = new com.garnorex.ellicia.character.log.Footstep();
            f.x = pos.getX();
            f.y = pos.getY();
            f.z = pos.getZ();
            f.degree = 0.0f;
            return f;
        }

    }
    public class PlayerCharactersView : Job {

        private CharacterSelectScene csScene;

        public string errorName() {
            return "PlayerCharactersView";
        }

        public PlayerCharactersView(CharacterSelectScene css) : base() {
            csScene = css;
        }

        /// <summary>
        /// Casts gt.g to Graphics3D once, then renders each non-null character.
        /// </summary>
        public bool onExecute(GameThread gt) {
            if (csScene.drawCharacters == null) {
                return true;
            }
            com.tordetra.ui.graphics3d.Graphics3D g = (com.tordetra.ui.graphics3d.Graphics3D) gt.g;
            for (int i = 0; i < csScene.drawCharacters.Length; i++) {
                if (csScene.drawCharacters[i] != null) {
                    com.garnorex.ellicia.character.OtherPlayerCharacter op = csScene.drawCharacters[i];
                    op.render(g);
                }
            }
            return true;
        }

    }
    public class ShadowView : Job {

        private CharacterSelectScene csScene;

        public string errorName() {
            return "ShadowView";
        }

        public ShadowView(CharacterSelectScene css) : base() {
            csScene = css;
        }

        /// <summary>
        /// Renders one shadow at each non-null character's position, passing 1.0 as the last
        /// argument and using the shared Shadow instance.
        /// </summary>
        public bool onExecute(GameThread gt) {
            if (csScene.drawCharacters == null) {
                return true;
            }
            com.garnorex.ellicia.character.Shadow shadow = com.garnorex.ellicia.character.Shadow.getInstance();
            for (int i = 0; i < csScene.drawCharacters.Length; i++) {
                if (csScene.drawCharacters[i] != null) {
                    shadow.render((com.tordetra.ui.graphics3d.Graphics3D) gt.g, csScene.drawCharacters[i].position, 1.0f);
                }
            }
            return true;
        }

    }
    public class SkydomeUpdate : Job {

        public string errorName() {
            return "SkyDomeUpdate";
        }

        /// <summary>
        /// Steps the animation of each non-null skydome of the static field.
        /// </summary>
        public bool onExecute(GameThread gt) {
            for (int i = 0; i < CharacterSelectScene.field.skydomes.Length; i++) {
                if (CharacterSelectScene.field.skydomes[i] != null) {
                    CharacterSelectScene.field.skydomes[i].stepAnimation();
                }
            }
            return true;
        }
    }
    public class SkydomeView : Job {

        private com.tordetra.ui.util3d.Transform view;

        public string errorName() {
            return "SkyDomeView";
        }

        public SkydomeView(com.tordetra.ui.util3d.Transform t) : base() {
            view = t;
        }

        public bool onExecute(GameThread gt) {
            // Renders the skydome with the stored view transform and null as the middle argument.
            CharacterSelectScene.field.renderSkydome((com.tordetra.ui.graphics3d.Graphics3D) gt.g, null, view);
            return true;
        }

    }
}
