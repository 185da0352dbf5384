using System;
using System.Collections;
using System.Collections.Generic;
using com.garnorex.ellicia.master;
using Dictionary = System.Collections.Hashtable;

namespace com.garnorex.ellicia.util
{
  /// <summary>
  /// Stateless combat formulas: damage from attack against defense, a dexterity-based random
  /// spread, hit and critical rolls, elemental multipliers and equipment upgrade bonuses.
  /// </summary>
  public abstract class BattleUtil
  {
    /// <summary>
    /// Returns damage as a negative value. With atk 100, def 200 and vit 10, the factor is 200/400
    /// = 0.5, giving 50 - 6 = 44, so the method returns -44. A critical halves def first, which
    /// gives -60.
    /// </summary>
    public static int calcPhysicalDamage(int atk, int def, int vit, bool isCri)
    {
      if (isCri)
        def /= 2;
      float num = def + 200;
      float f1 = 200f / num;
      float f2 = f1 * atk - vit * 0.6f;
      return (int) -f2;
    }

    public static int calcMagicalDamage(int matk, int mdef, int inte, bool isCri)
    {
      if (isCri)
        mdef /= 2;
      float num = mdef + 200;
      float f1 = 200f / num;
      float f2 = f1 * matk - inte * 0.6f;
      return (int) -f2;
    }

    /// <summary>
    /// The multiplier starts at a per-band base plus a random fraction below the band's width. For
    /// example, dex 40 gives 0.95 to 1.0, and dex 99 or more gives 1.01 to 1.03.
    /// </summary>
    public static int dexCurrection(int dex, int damage)
    {
      java.util.Random random = GameThread.random;
      float num = 1f;
      if (dex < 30)
      {
        num = 0.93f;
        num += random.nextFloat() % 0.05f;
      }
      else if (dex < 50)
      {
        num = 0.95f;
        num += random.nextFloat() % 0.05f;
      }
      else if (dex < 70)
      {
        num = 0.96f;
        num += random.nextFloat() % 0.05f;
      }
      else if (dex < 90)
      {
        num = 0.98f;
        num += random.nextFloat() % 0.04f;
      }
      else if (dex < 99)
      {
        num = 1f;
        num += random.nextFloat() % 0.03f;
      }
      else
      {
        num = 1.01f;
        num += random.nextFloat() % 0.02f;
      }
      return (int) (damage * num);
    }

    public static bool isHit(int hit, int avoid, bool isCri)
    {
      // With hit 20 and avoid 30 the chance is 70%, and a critical raises it to 85%. Results are
      // clamped to 5–95% before the critical bonus and capped at 95% after it.
      int num = hit + 80 - avoid;
      if (num > 95)
        num = 95;
      else if (num < 5)
        num = 5;
      if (isCri)
      {
        num += 15;
        if (num > 95)
          num = 95;
      }
      return GameThread.random.nextInt(100) < num;
    }

    public static bool isCritical(int cri)
    {
      return GameThread.random.nextInt(100) < cri;
    }

    public static int calcAttributeDamage(int dmg, int atkAttrId, int dmgAttrId)
    {
      // Both attribute ids are 1-based.
      MasterAttribute masterAttribute = MasterData.MASTER_ATTRIBUTES[atkAttrId - 1];
      return (int) (dmg * masterAttribute.damageCorrects[dmgAttrId - 1]);
    }

    public static int equipBonus(int num, int upgrade, int itemLv, bool isHQ)
    {
      int num1 = num;
      if (isHQ)
        num1 = num1 * 110 / 100;
      if (0 < upgrade)
        return (int) (num1 * (1f + 0.01f * upgrade) + upgrade * upgrade / 5f * (0.8f + 0.2f * itemLv) + upgrade);
      return num1;
    }
  }
}
