using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
using java.util;

namespace com.garnorex.ellicia.framework.job.field { 
	public class AllCharacterListView : Job {
		public string errorName()
		{
			return "AllCharacterListView";
		}

		/// <summary>
		/// Edge tips of the view wedge, rebuilt every frame; front holds the camera's flattened,
		/// scaled view direction.
		/// </summary>
		private Vector3D right = new Vector3D();
		private Vector3D left = new Vector3D();
		private Vector3D front = new Vector3D();

		public AllCharacterListView(FieldScene fs)
		{
			this.fieldScene = fs;
			g3d = (com.tordetra.ui.graphics3d.Graphics3D) Ellicia.gameThread.g;
			charaCount.modelCreateCount = 0;
		}

		public bool onExecute(GameThread gt)
		{
			if (this.fieldScene.fieldMenu.IsFullScreen() || this.fieldScene.dialog.isFullScreen())
				return true;

			charaViewCheckCount.opcCount = 0;
			charaViewCheckCount.monsCount = 0;
			charaViewCheckCount.npcCount = 0;

			charaCount.ptmCount = 0;
			charaCount.opcCount = 0;
			// modelCreateCount counts down by one per drawn frame and stops at 0.
			if (0 < charaCount.modelCreateCount)
				charaCount.modelCreateCount--;

			// Half-angle of the wedge in degrees: the land angle plus a 5 degree margin.
			float a = FieldConfig.LAND_DEGREE + 5f;
			// Y is zeroed so the wedge lies flat, then front is scaled to the configured view
			// limit; PARAMETERS is indexed by id minus 1.
			front = (this.fieldScene.fieldCamera.lookAt - this.fieldScene.fieldCamera.position);
			front.setY(0);
			front.normalize();
			float b = Configuration.CHARACTER_VIEW_LIMIT[Configuration.PARAMETERS[Configuration.ID_VIEW_LIMIT - 1].value];
			front *= b;

			right.set(front);
			left.set(front);
			// Rotating front by -a and +a degrees about the Y axis gives the right and left tips,
			// and adding the camera position makes them world points. setIdentity between the two
			// rotations keeps the second from stacking on the first.
			Transform tf = new Transform();
			tf.rotate(0, 1, 0, -a * 3.1415927f / 180f);
			tf.transVector(right, right);
			right += this.fieldScene.fieldCamera.position;
			tf.setIdentity();
			tf.rotate(0, 1, 0, a * 3.1415927f / 180f);
			tf.transVector(left, left);
			left += this.fieldScene.fieldCamera.position;

			FieldScene.revivalPoint = null;

			this.fieldScene.allCharacterList.SetCameraDistance(this.fieldScene.fieldCamera.position);
			this.fieldScene.allCharacterList.ZSort();
			CountFromHip();

			for (CharacterBase character = this.fieldScene.allCharacterList.character;
				character != null;
				character = character.next)
			{
				// Characters past the view limit skip the FOV test; only those with script data
				// still go through view().
				if (character.distance > Configuration.CHARACTER_VIEW_LIMIT[Configuration.PARAMETERS[Configuration.ID_VIEW_LIMIT - 1].value])
				{
					if (character.scriptData != null)
						view(character);
					continue;
				}

				// The culling radius is the figure radius times scale, but never below 1.
				float r = 1f;
				if (character.model.getFigure() != null)
					r = 1f > (character.model.getFigure().r * character.scale) ? 1f : (character.model.getFigure().r * character.scale);
				if (Util.CollisionFov(new Vector3D(character.position), new Vector3D(this.fieldScene.fieldCamera.position), right, left, r) != true)
					continue;

				if (character.name.IndexOf("復活ﾎﾟｲﾝﾄ") >= 0)
					FieldScene.revivalPoint = (NonPlayerCharacter)character;
				else
					view(character);
			}

			return true;
		}

		/// <summary>
		/// Finds the last node, then walks back through prev so each character adds to charaCount
		/// from tail to head, starting from zero opc and ptm counts. On an empty list, last stays
		/// null and nothing is counted.
		/// </summary>
		private void CountFromHip()
		{
			CharacterBase last = null;
			for (CharacterBase p = this.fieldScene.allCharacterList.character;
				p != null;
				p = p.next)
			{
				if (p.next == null)
				{
					last = p;
					break;
				}
			}

			charaCount.opcCount = 0;
			charaCount.ptmCount = 0;
			for (CharacterBase p = last;
				 p != null;
				 p = p.prev)
			{
				p.Count(ref charaCount);
			}
		}

		/// <summary>
		/// ViewCheck picks the render state and updates charaViewCheckCount. DROW renders fully,
		/// SKIP takes the low-detail path, and any other state draws nothing.
		/// </summary>
		private void view(CharacterBase ch)
		{
			switch (ch.ViewCheck(ref charaViewCheckCount))
			{
				case CharacterBase.RENDER_STATE.DROW:
					view(ch, true);
					break;
				case CharacterBase.RENDER_STATE.SKIP:
					view(ch, false);
					break;
			}
		}

		/// <summary>
		/// True when count is within the monster number allowed at the configured monster-limit
		/// level.
		/// </summary>
		private bool isViewMonster(int count)
		{
			int value = Configuration.PARAMETERS[Configuration.ID_MONSTER_LIMIT - 1].value;
			if (count <= Configuration.NORMAL_MODEL_MONSTER_NUM[value])
				return true;

			return false;
		}

		/// <summary>
		/// Invisible characters return before fog or knockback. A full render is downgraded when
		/// the model is not built, when a type-1 character's PCModel is in LOD, when motion data is
		/// not built, or when other players' minions are switched off. Downgraded characters are
		/// drawn as LOD only if the LOD setting is on.
		/// </summary>
		private void view(CharacterBase ch, bool isView)
		{
			if (ch.isVisible == false)
				return;

			if (isView)
			{
				if (ch.model.isCreated() == true)
				{
					if ((1 == ch.type) && ((((com.garnorex.ellicia.character.model.PCModel)ch.model)).isLOD() == true))
						isView = false;
				}
				else
				{
					isView = false;
				}

				if (ch.motion.isCreatedAT() == false)
					isView = false;

				if ((ch is OtherMinion) && (Configuration.OFF == Configuration.getValue(Configuration.ID_SHOW_OTHER_MINION)))
					isView = false;
			}

			ch.FogView(g3d);
			ch.KnockBack();

			if (isView == true)
				ch.render(g3d);
			else if (Configuration.ON == Configuration.getValue(Configuration.ID_LOD))
				ch.renderAsLOD(g3d);

			// Fog is cleared after each character so fog set by FogView does not carry into the
			// next draw.
			g3d.setFog(null);
		}

		private FieldScene fieldScene;
		private Graphics3D g3d;
		private CharaCount charaCount;
		private CharaViewChackCount charaViewCheckCount;
	}
}
