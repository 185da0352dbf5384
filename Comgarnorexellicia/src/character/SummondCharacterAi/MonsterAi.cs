/*
 * Moves a summoned monster straight toward its target on the XZ plane until it is within attack
 * range, setting its height from the heightmap after each step.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.util;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.character.SummondCharacterAi
{
  public class MonsterAi : BaseAi
  {
    public override void active(CharacterBase target, Heightmap hmap, Monster client)
    {
      // Shared scratch vector from VectorUtil; its contents are overwritten here with target minus
      // client.
      Vector3D vector = VectorUtil.vector3D;
      VectorUtil.sub(vector, target.position, client.position);
      client.degree = VectorUtil.get2DDegree(vector);
      // attackRange is truncated to int first, so 3.7 acts as 3.
      if ((int)client.master.attackRange < (double) VectorUtil.get3DLength(vector))
      {
        client.isMove = true;
        vector.normalize();
        // Step length is speed times moveSpeedScale times elapsed seconds; condition 2 uses the
        // battle speed, and any other condition uses the field speed.
        if (client.condition == 2)
          VectorUtil.multi(vector, client.master.battleMoveSpeed * client.changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
        else
          VectorUtil.multi(vector, client.master.fieldMoveSpeed * client.changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
        client.position.setX(client.position.getX() + vector.getX());
        client.position.setZ(client.position.getZ() + vector.getZ());
        client.position.setY(hmap.getHeight((int) client.position.getX(), (int) client.position.getZ()));
        // The monster is visible only at heights strictly between 0 and the heightmap ceiling.
        if ((double) client.position.getY() > 0.0 && (double) client.position.getY() < byte.MaxValue * (double) FieldConfig.HEIGHTMAP_ACCURACY)
          client.isVisible = true;
        else
          client.isVisible = false;
      }
      else
        client.isMove = false;
    }
  }
}
