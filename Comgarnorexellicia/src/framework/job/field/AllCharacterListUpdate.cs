/*
 * Advances every field character once per frame. While the shared character list is unlocked, it
 * refreshes distances to the player, adds newly arrived other players, monsters and NPCs, and
 * removes departed ones. It then updates each character in list order. A locked list skips the
 * whole frame, including the frame counter.
 */
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using java.util;

namespace com.garnorex.ellicia.framework.job.field { 
	public class AllCharacterListUpdate : Job {
		public string errorName()
		{
			return "AllCharacterListUpdate";
		}

		public AllCharacterListUpdate(FieldScene fs)
		{
			this.fieldScene = fs;
			this.frameCount = 0;
		}

		public bool onExecute(GameThread gt)
		{
			if (this.fieldScene.allCharacterList.isLock == true)
				return true;

			frameCount++;
			// Distances are refreshed only on every fifth unlocked frame: calls 1 to 4 just count,
			// and the fifth recomputes and resets the counter to 0.
			if (frameCount >= 5)
			{
				this.fieldScene.allCharacterList.SetDistance(this.fieldScene.pc.position);
				frameCount = 0;
			}
			// Additions and removals run before the update loop, so the walk below sees this
			// frame's final membership.
			this.fieldScene.allCharacterList.createNewOPC(this.fieldScene);
			this.fieldScene.allCharacterList.createNewMonster();
			this.fieldScene.allCharacterList.createNewNPC();
			this.fieldScene.allCharacterList.delete();

			for (CharacterBase character = this.fieldScene.allCharacterList.character;
				 character != null;
				 character = character.next)
			{
				character.Update();
			}

			return true;
		}

		private FieldScene fieldScene;
		private int frameCount;
	}
}
