/*
 * Common state and per-frame behaviour for field characters of the player, monster and NPC kinds;
 * subclasses supply Update, Count, LOD rendering and ViewCheck. Movement consumes a linked chain
 * of Footstep waypoints, limited by distance in moveFootstep or by time when script data is
 * present, and updates position, degree, isMove and isVisible. render poses the model from the
 * highest-priority motion source (script emotion, then action, then base motion) and draws it with
 * a transform built from position, degree and scale. The 2D overlay methods project position to
 * the screen to draw names, chat, gauges and team bars. The static fieldScene and the LOD figures
 * from load are shared by every character, and prev/next link characters into a CharacterList.
 */
using com.tordetra.ui.util3d;
using com.tordetra.ui.graphics3d;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.master;
namespace com.garnorex.ellicia.character
{
	public abstract class CharacterBase
	{
		/// <summary>
		/// Result type of the abstract ViewCheck; this class only declares it and never reads it.
		/// </summary>
		public enum RENDER_STATE
		{
			DROW,
			SKIP,
			NONE
		}

		public const sbyte CONDITION_NORMAL = 1;

		public const sbyte CONDITION_BATTLE = 2;

		public const sbyte CONDITION_DEAD = 3;

		public const sbyte CONDITION_SIT = 4;

		public const sbyte CONDITION_FISHING = 6;

		// Other names callers use for the conditions, types and sub types above.
		public const sbyte CONDITION_FIELD = CONDITION_NORMAL;
		public const sbyte CONDITION_N_ATTACK = CONDITION_BATTLE;
		public const sbyte CONDITION_GHOST = CONDITION_DEAD;
		public const sbyte CONDITION_SITDOWN = CONDITION_SIT;
		public const sbyte CONDITION_SETED = CONDITION_SIT;
		public const sbyte TYPE_ENEMY = TYPE_MONSTER;
		public const sbyte PC_HIMSELF = SUB_TYPE_MAIN_PLAYER;
		public const sbyte PC_OTHER = SUB_TYPE_OTHER_PLAYER;
		public const sbyte PC_OPC = SUB_TYPE_OTHER_MINION;

		public const sbyte TYPE_NON = 0;

		public const sbyte TYPE_PLAYER = 1;

		public const sbyte TYPE_MONSTER = 2;

		public const sbyte TYPE_NPC = 3;

		public const sbyte SUB_TYPE_NON = 0;

		public const sbyte SUB_TYPE_MAIN_PLAYER = 1;

		public const sbyte SUB_TYPE_OTHER_PLAYER = 2;

		public const sbyte SUB_TYPE_MONSTER = 3;

		public const sbyte SUB_TYPE_MY_MINION = 4;

		public const sbyte SUB_TYPE_OTHER_MINION = 5;

		public const sbyte SUB_TYPE_NPC = 6;

		public string id;

		public string name;

		/// <summary>
		/// Holds one of the CONDITION_ values; the constructor starts it at CONDITION_NORMAL.
		/// </summary>
		public sbyte condition;

		/// <summary>
		/// type and subType are compared against raw numbers in isEnemy and the minion checks: 2 is
		/// TYPE_MONSTER, and 3, 4 and 5 are SUB_TYPE_MONSTER, SUB_TYPE_MY_MINION and
		/// SUB_TYPE_OTHER_MINION.
		/// </summary>
		public sbyte type;

		public sbyte subType;

		public sbyte sex;

		public static sbyte SEX_MALE = 1;

		public static sbyte SEX_FEMALE = 2;

		public static sbyte SEX_UNISEX = 3;

		public Model model;

		public float scale;

		public Motion motion;

		public PopupChatManager popupChatManager = new PopupChatManager();

		public Action action;

		public Action reserveAction;

		public Vector3D position;

		/// <summary>
		/// Position saved when a knockback starts and restored once the damage flag clears; null
		/// while no knockback is in progress.
		/// </summary>
		public Vector3D SavePos;

		public float degree;

		/// <summary>
		/// Head of the waypoint chain; moveFootstep replaces it with footstep.next each time a
		/// waypoint is reached or warped to.
		/// </summary>
		public Footstep footstep;

		public Status statusMax;

		public Status statusNow;

		public ChangeStatus changeStatus;

		public Transform worldTransform;

		/// <summary>
		/// Set by CharacterList.SetDistance to the 3D distance from a given point; starts at 300,
		/// and drawAttackPercentageGauge draws nothing beyond 40.
		/// </summary>
		public float distance;

		public CharacterBase actionTarget;

		public ActionLog actionLog;

		public EmotionLog emotionLog;

		public bool isMove;

		/// <summary>
		/// Recomputed from terrain height on every move; while false, the name, chat, gauge and
		/// team bar are not drawn.
		/// </summary>
		public bool isVisible;

		public int deadMotionWaitFrame;

		public Image nameLabel;

		/// <summary>
		/// Half the pixel width of the name in the default font, computed once in the constructor
		/// from the initial name.
		/// </summary>
		public int nameLabelSCCorrect;

		public CharacterScript scriptData;

		/// <summary>
		/// prev and next are the list links maintained by CharacterList.
		/// </summary>
		public CharacterBase prev;

		public CharacterBase next;

		public int PlayFrame;

		public int AddFrame;

		public float cameraDistance;

		/// <summary>
		/// Vertical offset passed to transScreenCoord; the team bar uses the same anchor and then
		/// shifts up 4 pixels.
		/// </summary>
		private static float NAME_POSITION = -0.3f;

		public static float CHAT_ON_HEAD_POSITION = 2f;

		private static float TEAM_ICON_POSITION = 2f;

		private static float ATTACK_PERCENTAGE_GAUGE_POSITION = -0.3f;

		/// <summary>
		/// Loaded once by load(); getCenter falls back to these when the model has no figure, so
		/// load must run first.
		/// </summary>
		protected static Figure LOD_MONSTER = null;

		protected static Figure LOD_NPC = null;

		/// <summary>
		/// -1 means the team has not been looked up yet, -2 means the lookup found none (so it is
		/// not repeated), and 0 or more is the team index.
		/// </summary>
		private int fortBattleTeam = -1;

		/// <summary>
		/// Shared by all characters and dereferenced without a null check by isActiveThrough,
		/// FogView, KnockBack and drawAttackPercentageGauge's caller data, so it must be set first.
		/// </summary>
		public static FieldScene fieldScene = null;

		/// <summary>
		/// KnockBack does nothing while this is null.
		/// </summary>
		public DamagedInfo m_DamagedInfo;

		public abstract void Update();

		public abstract void Count(ref CharaCount cont);

		public abstract void renderAsLOD(Graphics3D g3d);

		public abstract RENDER_STATE ViewCheck(ref CharaViewChackCount Count);

		/// <summary>
		/// pos is stored by reference, so the caller's Vector3D and the character's position are
		/// the same object and move together.
		/// </summary>
		public CharacterBase(string aId, string aName, Vector3D pos, float deg, float sca)
		{
			id = aId;
			name = aName;
			condition = 1;
			type = 0;
			subType = 0;
			sex = SEX_UNISEX;
			scale = sca;
			position = pos;
			degree = deg;
			statusMax = new Status(Status.TYPE_ADD);
			statusNow = new Status(Status.TYPE_ADD);
			changeStatus = new ChangeStatus();
			worldTransform = new Transform();
			distance = 300f;
			isMove = false;
			isVisible = true;
			deadMotionWaitFrame = 0;
			nameLabelSCCorrect = Font.getDefaultFont().stringWidth(name) / 2;
			SavePos = null;
			next = null;
		}

		/// <summary>
		/// The base class has no mount, so all three mount queries return false unless a subclass
		/// overrides them.
		/// </summary>
		public virtual bool isMounting()
		{
			return false;
		}

		public virtual bool isMountingAndCreated()
		{
			return false;
		}

		public virtual bool checkEnableUnmount()
		{
			return false;
		}

		/// <summary>
		/// Loads each LOD figure only while it is still null, so repeated calls cost nothing after
		/// the first.
		/// </summary>
		public static void load()
		{
			LocalResourceManager instance = LocalResourceManager.getInstance();
			if (LOD_MONSTER == null)
			{
				LOD_MONSTER = (Figure)instance.loadObject3D(CharacterConfig.LOD_MONSTER_FILE);
			}
			if (LOD_NPC == null)
			{
				LOD_NPC = (Figure)instance.loadObject3D(CharacterConfig.LOD_NPC_FILE);
			}
		}

		/// <summary>
		/// Releases the model, motion and name label and drops the other references; fields such as
		/// position and statusNow become null, so the character must not be updated or drawn
		/// afterwards.
		/// </summary>
		public virtual void dispose()
		{
			id = null;
			name = null;
			if (model != null)
			{
				model.dispose();
				model = null;
			}
			if (motion != null)
			{
				motion.dispose();
				motion = null;
			}
			action = null;
			reserveAction = null;
			position = null;
			footstep = null;
			statusMax = null;
			statusNow = null;
			worldTransform = null;
			actionTarget = null;
			actionLog = null;
			emotionLog = null;
			if (nameLabel != null)
			{
				nameLabel.dispose();
				nameLabel = null;
			}
			scriptData = null;
			prev = null;
			next = null;
		}

		/// <summary>
		/// True when fieldScene.pc has any buff whose master type is TYPE_ACTIVE_THROUGH; false
		/// when the buff array is null or empty.
		/// </summary>
		public static bool isActiveThrough()
		{
			if (fieldScene.pc.buffs != null)
			{
				for (int i = 0; i < fieldScene.pc.buffs.Length; i++)
				{
					if (MasterBuff.TYPE_ACTIVE_THROUGH == fieldScene.pc.buffs[i].getMstBuff().type)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// rsf is the largest horizontal distance to cover in this call. With script data the
		/// time-based moveFootstepScript is used instead. A warp waypoint teleports at once,
		/// including y and degree. A reached waypoint is consumed: the character stops and faces
		/// its degree when nothing usable follows, otherwise it heads on toward the next one in the
		/// same call.
		/// </summary>
		public void moveFootstep(Heightmap hmap, float rsf)
		{
			if (scriptData != null)
			{
				moveFootstepScript(hmap);
				return;
			}
			Footstep footstep = this.footstep;
			if (footstep == null)
			{
				isMove = false;
				return;
			}
			if (footstep.isWarp)
			{
				position.set(footstep.x, footstep.y, footstep.z);
				degree = footstep.degree;
				isMove = false;
				this.footstep = footstep.next;
				return;
			}
			if (position.getX() == footstep.x && position.getZ() == footstep.z)
			{
				if (footstep.next == null || footstep.next.isWarp || (position.getX() == footstep.next.x && position.getZ() == footstep.next.z))
				{
					degree = footstep.degree;
					isMove = false;
					this.footstep = footstep.next;
					return;
				}
				// Standing on the current waypoint with a distinct one ahead: that one becomes the
				// head, and the character moves toward it in this same call.
				footstep = (this.footstep = footstep.next);
			}
			// rsf of zero or less leaves the character in place and marks it as not moving.
			if (0f < rsf)
			{
				// VectorUtil.vector3D is a static vector shared by every caller, so its value is
				// valid only until the next VectorUtil use.
				Vector3D vector3D = VectorUtil.vector3D;
				VectorUtil.sub(vector3D, footstep.x, footstep.y, footstep.z, position);
				// Example: from (0, 0) toward (3, 4) with rsf 1, the offset of length 5 is
				// normalized to (0.6, 0.8) and added; with rsf of 5 or more the character lands
				// exactly on (3, 4).
				if (rsf < VectorUtil.get2DLength(vector3D))
				{
					vector3D.normalize();
					vector3D.setX(vector3D.getX() * rsf);
					vector3D.setZ(vector3D.getZ() * rsf);
					position.add(vector3D.getX(), 0f, vector3D.getZ());
				}
				else
				{
					// The zero y is replaced by the heightmap height just below.
					position.set(footstep.x, 0f, footstep.z);
				}
				// Height is sampled at the truncated integer x and z; the character counts as
				// visible only when that height lies strictly between 0 and 255 *
				// HEIGHTMAP_ACCURACY.
				position.setY(hmap.getHeight((int)position.getX(), (int)position.getZ()));
				if (0f < position.getY() && position.getY() < 255f * FieldConfig.HEIGHTMAP_ACCURACY)
				{
					isVisible = true;
				}
				else
				{
					isVisible = false;
				}
				degree = VectorUtil.get2DDegree(vector3D);
				isMove = true;
			}
			else
			{
				isMove = false;
			}
		}

		/// <summary>
		/// Time-based variant reading scriptData.footstep, with the same warp and arrival rules as
		/// moveFootstep. footstep.time is the time left to reach the waypoint, and isMove stays
		/// true even on the frame that snaps onto it.
		/// </summary>
		public void moveFootstepScript(Heightmap hmap)
		{
			Footstep footstep = scriptData.footstep;
			if (footstep == null)
			{
				isMove = false;
				return;
			}
			if (footstep.isWarp)
			{
				position.set(footstep.x, footstep.y, footstep.z);
				degree = footstep.degree;
				isMove = false;
				scriptData.footstep = footstep.next;
				return;
			}
			if (position.getX() == footstep.x && position.getZ() == footstep.z)
			{
				if (footstep.next == null || footstep.next.isWarp || (position.getX() == footstep.next.x && position.getZ() == footstep.next.z))
				{
					degree = footstep.degree;
					isMove = false;
					scriptData.footstep = footstep.next;
					return;
				}
				footstep = (scriptData.footstep = footstep.next);
			}
			isMove = true;
			// Each frame covers elapsed/remaining of the distance left, giving constant speed.
			// Example: 10 units with 2 s left and 0.5 s elapsed moves 2.5 and leaves 1.5 s; the
			// next frame moves 7.5 * 0.5 / 1.5 = 2.5 again.
			if (Ellicia.gameThread.elapseTimeBySec < footstep.time)
			{
				Vector3D vector3D = VectorUtil.vector3D;
				VectorUtil.sub(vector3D, footstep.x, footstep.y, footstep.z, position);
				vector3D.setX(vector3D.getX() * Ellicia.gameThread.elapseTimeBySec / footstep.time);
				vector3D.setZ(vector3D.getZ() * Ellicia.gameThread.elapseTimeBySec / footstep.time);
				position.add(vector3D.getX(), 0f, vector3D.getZ());
				degree = VectorUtil.get2DDegree(vector3D);
				footstep.time -= Ellicia.gameThread.elapseTimeBySec;
			}
			else
			{
				// Not enough time left: snap onto the waypoint without changing degree; the next
				// call detects the arrival and consumes it.
				position.set(footstep.x, 0f, footstep.z);
			}
			position.setY(hmap.getHeight((int)position.getX(), (int)position.getZ()));
			if (0f < position.getY() && position.getY() < 255f * FieldConfig.HEIGHTMAP_ACCURACY)
			{
				isVisible = true;
			}
			else
			{
				isVisible = false;
			}
		}

		/// <summary>
		/// One result per id, in the same order; entries may be null when the source has no vector
		/// for that id.
		/// </summary>
		public Vector3D[] getPositionVectors(int[] ids)
		{
			Vector3D[] vectors = new Vector3D[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				vectors[i] = getPositionVector(ids[i]);
			}
			return vectors;
		}

		/// <summary>
		/// Uses the same source order as setMotion (script emotion, then action, then base motion)
		/// and multiplies a non-null result by the character scale.
		/// </summary>
		public Vector3D getPositionVector(int id)
		{
			Vector3D vector3D = null;
			if (scriptData != null && scriptData.emotion != null)
			{
				vector3D = scriptData.emotion.getPositionVector(id);
			}
			else if (action != null)
			{
				vector3D = action.getPositionVector(id);
			}
			else
			{
				// motion must be non-null whenever neither a script emotion nor an action is
				// present.
				vector3D = motion.getPositionVector(id);
			}
			if (vector3D != null)
			{
				VectorUtil.multi(vector3D, scale);
			}
			return vector3D;
		}

		public Vector3D[] getDirectionVectors(int[] ids)
		{
			Vector3D[] vectors = new Vector3D[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				vectors[i] = getDirectionVector(ids[i]);
			}
			return vectors;
		}

		/// <summary>
		/// Same source order as getPositionVector, but the direction is returned unscaled.
		/// </summary>
		public Vector3D getDirectionVector(int id)
		{
			Vector3D result = null;
			if (scriptData != null && scriptData.emotion != null)
			{
				result = scriptData.emotion.getDirectionVector(id);
			}
			else if (action != null)
			{
				result = action.getDirectionVector(id);
			}
			else
			{
				result = motion.getDirectionVector(id);
			}
			return result;
		}

		/// <summary>
		/// Leaves the pose unchanged until both the model and the motion report they are created.
		/// </summary>
		protected virtual void setMotion()
		{
			if (!model.isCreated() || !motion.isCreatedAT())
			{
				return;
			}
			if (scriptData != null && scriptData.emotion != null)
			{
				scriptData.emotion.setMotion(model.getFigure());
				return;
			}
			if (action != null)
			{
				action.setMotion(model.getFigure());
				return;
			}
			// Only the base motion is advanced here, by elapsed seconds * MTRA_ANIMATION_RATE, and
			// wrapped into the active range. Example: max 30, frame 28 plus 5 gives 33, then 3. A
			// zero maximum skips the loop, which would otherwise never end.
			if (changeStatus.isAttack())
			{
				motion.frame += Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;
				float activeMaxFrame = motion.getActiveMaxFrame();
				while (motion.frame > activeMaxFrame && activeMaxFrame != 0f)
				{
					motion.frame -= activeMaxFrame;
				}
			}
			motion.setMotion(model.getFigure());
		}

		/// <summary>
		/// Order matters: pose, translate (raised by scriptData.addY), rotate about Y by degree in
		/// radians (90 gives π/2) unless a billboard transform replaces it, scale uniformly, then
		/// apply the billboard.
		/// </summary>
		public virtual void render(Graphics3D g3d)
		{
			setMotion();
			worldTransform.setIdentity();
			if (scriptData == null)
			{
				worldTransform.translate(position);
			}
			else
			{
				worldTransform.translate(position.getX(), position.getY() + scriptData.addY, position.getZ());
			}
			if (scriptData == null || scriptData.billbordTransform == null)
			{
				worldTransform.rotate(0f, 1f, 0f, degree * (float)System.Math.PI / 180f);
			}
			worldTransform.scale(scale, scale, scale);
			if (scriptData != null && scriptData.billbordTransform != null)
			{
				worldTransform.multiply(scriptData.billbordTransform);
			}
			model.setTextures();
			g3d.renderObject3D(model.getFigure(), worldTransform);
		}

		public virtual Image createNameLabel()
		{
			return ImageManager.createName(name);
		}

		/// <summary>
		/// The current target character uses the target's fog except while a UI-off screenshot is
		/// being taken; every other case uses the character's own changeStatus fog.
		/// </summary>
		public void FogView(Graphics3D g3d)
		{
			if (this == fieldScene.target.character && !fieldScene.snapScreenShotUiOff.isSnap)
			{
				g3d.setFog(fieldScene.target.fog);
			}
			else
			{
				g3d.setFog(changeStatus.getFog());
			}
		}

		/// <summary>
		/// While the damage flag is set, each call pushes the character 0.2 units along the
		/// direction from the player to SavePos. Example: SavePos (10, 0, 0) with the player at the
		/// origin adds 0.2 to x per call. Once the flag clears, the saved position object is put
		/// back and SavePos returns to null.
		/// </summary>
		public void KnockBack()
		{
			if (m_DamagedInfo == null)
			{
				return;
			}
			if (m_DamagedInfo.GetDamagedFlg())
			{
				if (this.SavePos == null)
				{
					this.SavePos = new Vector3D(position.getX(), position.getY(), position.getZ());
				}
				Vector3D center = this.SavePos - fieldScene.pc.position;
				center.normalize();
				this.position += center * 0.2f;
			}
			else
			{
				if (this.SavePos != null)
				{
					this.position = this.SavePos;
					this.SavePos = null;
				}
			}
		}

		/// <summary>
		/// The label is created on first use and cached, then drawn at half size, centred
		/// horizontally. Example: a 100x20 label is drawn 50x10, starting 25 pixels left of the
		/// projected x. A null projection draws nothing.
		/// </summary>
		public void drawName(Camera camera, Graphics g)
		{
			if (!isVisible)
			{
				return;
			}
			int[] screenPos = GameThread.screenTransform.transScreenCoord(position, camera.viewTransform, NAME_POSITION);
			if (screenPos != null)
			{
				if (nameLabel == null)
				{
					nameLabel = createNameLabel();
				}
				g.antiAliasOnetime();
				int width = nameLabel.getWidth();
				int height = nameLabel.getHeight();
				g.drawScaledImage(nameLabel, screenPos[0] - width / 2 / 2, screenPos[1], width / 2, height / 2, 0, 0, width, height);
			}
		}

		public void drawChatTextOnHead(Camera camera, Graphics g)
		{
			if (isVisible && popupChatManager != null)
			{
				popupChatManager.draw(g, this, camera);
			}
		}

		/// <summary>
		/// Only for visible Monster instances that have a crystal balance gauge and are within 40
		/// units, and only when the fort battle image and the projection exist.
		/// </summary>
		public void drawAttackPercentageGauge(FieldScene fs, Camera camera, Graphics g)
		{
			if (!isVisible || !(this is Monster))
			{
				return;
			}
			Monster monster = (Monster)this;
			CrystalBalanceGauge crystalBalanceGauge = monster.crystalBalanceGauge;
			if (crystalBalanceGauge == null || distance > 40f)
			{
				return;
			}
			Image image = fs.fieldFortBattle.image[0];
			if (image == null)
			{
				return;
			}
			int[] screenPos = GameThread.screenTransform.transScreenCoord(position, camera.viewTransform, ATTACK_PERCENTAGE_GAUGE_POSITION);
			if (screenPos == null)
			{
				return;
			}
			int gaugeWidth = 60;
			int gaugeHeight = 4;
			float percentage = 0f;
			// Team 0's share is its own score plus half of the unclaimed rest. Example: total 200,
			// team scores 60 and 40, rest 100, so 110 gives 55%, clamped to 0..100; a total below
			// 1 shows 50%.
			int totalScore = statusMax.hp + monster.master.firstAttackScore + monster.master.lastAttackScore;
			int restScore = totalScore - crystalBalanceGauge.eachTeamPercentage[0] - crystalBalanceGauge.eachTeamPercentage[1];
			float teamScore = crystalBalanceGauge.eachTeamPercentage[0] + restScore / 2f;
			if (totalScore >= 1)
			{
				percentage = teamScore * 100f / totalScore;
				if (percentage < 0f)
				{
					percentage = 0f;
				}
				if (percentage > 100f)
				{
					percentage = 100f;
				}
			}
			else
			{
				percentage = 50f;
			}
			float fillWidth = gaugeWidth * percentage / 100f;
			int start_x = screenPos[0] - gaugeWidth / 2;
			int start_y = screenPos[1];
			// Blue background, red fill from the left for team 0's share, and a pale 2-pixel
			// marker straddling the fill edge.
			g.setColor(Graphics.getColorOfRGB(0, 0, 255));
			g.fillRect(start_x, start_y, gaugeWidth, gaugeHeight);
			// Rounds to the nearest pixel: 55% of 60 is 33.0, giving 33.
			int fillPixels = (int)(fillWidth + 0.5);
			g.setColor(Graphics.getColorOfRGB(255, 0, 0));
			g.fillRect(start_x, start_y, fillPixels, gaugeHeight);
			g.setColor(Graphics.getColorOfRGB(255, 255, 128));
			g.fillRect(start_x + fillPixels - 1, start_y - 1, 2, gaugeHeight + 2);
			if (image != null)
			{
				g.drawImage(image, start_x - 3, start_y - 3);
			}
		}

		public void resetFortBattleTeam()
		{
			fortBattleTeam = -1;
		}

		/// <summary>
		/// The team is searched by name only once and cached as -2 when not found;
		/// resetFortBattleTeam forces a new search. The bar is drawn only for a team index of 0 or
		/// more.
		/// </summary>
		public void drawFortBattleTeamColorIcon(FieldScene fs, Camera camera, Graphics g)
		{
			if (!isVisible)
			{
				return;
			}
			if (fortBattleTeam == -1)
			{
				fortBattleTeam = fs.fieldFortBattle.searchTeamFromName(name);
				if (fortBattleTeam == -1)
				{
					fortBattleTeam = -2;
				}
			}
			int[] screenPos = GameThread.screenTransform.transScreenCoord(position, camera.viewTransform, NAME_POSITION);
			if (screenPos != null && fortBattleTeam >= 0)
			{
				// The 40x2 bar sits 4 pixels above the name anchor, with a 1-pixel black border;
				// team 0 is drawn in red tones and any other team in blue.
				screenPos[1] += -4;
				int barWidth = 40;
				int barHeight = 2;
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.fillRect(screenPos[0] - barWidth / 2 - 1, screenPos[1] - barHeight / 2 - 1, barWidth + 2, barHeight + 2);
				if (fortBattleTeam == 0)
				{
					g.setColor(Graphics.getColorOfRGB(128, 0, 0));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(0, 0, 128));
				}
				g.fillRect(screenPos[0] - barWidth / 2, screenPos[1] - barHeight / 2, barWidth, barHeight);
				if (fortBattleTeam == 0)
				{
					g.setColor(Graphics.getColorOfRGB(255, 80, 80));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(80, 80, 255));
				}
				if (statusNow.hp >= 1 && statusMax.hp >= 1)
				{
					// HP fill is proportional to current/max and capped at the bar width. Example:
					// 30 of 120 HP gives 10 pixels; no fill when either value is below 1.
					int hpWidth = statusNow.hp * barWidth / statusMax.hp;
					if (hpWidth > barWidth)
					{
						hpWidth = barWidth;
					}
					g.fillRect(screenPos[0] - barWidth / 2, screenPos[1] - barHeight / 2, hpWidth, barHeight);
				}
			}
		}

		/// <summary>
		/// Uses the model's figure when present; otherwise falls back to the monster or NPC LOD
		/// figure, which requires load() to have run. The result is multiplied by scale.
		/// </summary>
		public Vector3D getCenter()
		{
			if (model.getFigure() != null)
			{
				return model.getFigure().GetCenter() * scale;
			}
			if (this is Monster)
			{
				return LOD_MONSTER.GetCenter() * scale;
			}
			return LOD_NPC.GetCenter() * scale;
		}

		/// <summary>
		/// Returns the origin when there is no figure or it has no bottom.
		/// </summary>
		public Vector3D getBottom()
		{
			if (model.getFigure() != null && model.getFigure().GetBottom() != null)
			{
				return model.getFigure().GetBottom() * scale;
			}
			return new Vector3D(0f, 0f, 0f);
		}

		public bool isEnemy()
		{
			if (type == 2 && subType == 3)
			{
				return true;
			}
			return false;
		}

		public bool isMinion()
		{
			if (type == 2 && (subType == 4 || subType == 5))
			{
				return true;
			}
			return false;
		}

		public bool isOtherMinion()
		{
			if (type == 2 && subType == 5)
			{
				return true;
			}
			return false;
		}

		public bool isMySummonedMonster()
		{
			if (type == 2 && subType == 4)
			{
				return true;
			}
			return false;
		}
	}
}
