/*
 * Plain holder for a mount's motion indexes: wait, run and dead, per-weapon wait poses, an attack
 * and skill pair per weapon kind, and fishing and casting poses.
 */
using java.io;

namespace com.garnorex.ellicia.character.motion
{
	public class MountMotionTable
	{
		public int wait;
		public int run;
		public int dead;
		public int w_wait;
		public int bow_wait;
		public int xbow_wait;
		public int lans_wait;
		public int rap_wait;
		public int attack_sow;
		public int skill_sow;
		public int attack_dsow;
		public int skill_dsow;
		public int attack_wand;
		public int skill_wand;
		public int attack_kn;
		public int skill_kn;
		public int attack_bow;
		public int skill_bow;
		public int attack_aks;
		public int skill_aks;
		public int attack_daks;
		public int skill_daks;
		public int attack_han;
		public int skill_han;
		public int attack_xbow;
		public int skill_xbow;
		public int attack_gun;
		public int skill_gun;
		public int attack_twsow;
		public int skill_twsow;
		public int attack_lans;
		public int skill_lans;
		public int fishing;
		public int casting;
		public int exercise;
		public int big_casting;
		public int big_exercise;
		public int attack_dlans;
		public int skill_dlans;
		public int attack_rap;
		public int skill_rap;
	}
}
