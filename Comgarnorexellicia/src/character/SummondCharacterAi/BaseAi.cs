/*
 * Abstract AI step that moves or acts for a summoned monster relative to a target.
 */
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.character.SummondCharacterAi
{
  public abstract class BaseAi
  {
    public abstract void active(CharacterBase target, Heightmap hmap, Monster client);
  }
}
