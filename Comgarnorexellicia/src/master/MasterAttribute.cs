/*
 * Describes one attribute record with an id, a name and an array of float damage correction
 * values. The static sbyte ids run from 1 to 9, and ID_NUM holds that count, 9.
 */
namespace com.garnorex.ellicia.master
{
    public class MasterAttribute
    {
        public static sbyte ID_LIGHT = 1;
        public static sbyte ID_DARK = 2;
        public static sbyte ID_FIRE = 3;
        public static sbyte ID_WATER = 4;
        public static sbyte ID_WIND = 5;
        public static sbyte ID_SOIL = 6;
        public static sbyte ID_NON = 7;
        public static sbyte ID_GHOST = 8;
        public static sbyte ID_NON2 = 9;

        public static sbyte ID_NUM = 9;

        public int id;
        public string name;
        public float[] damageCorrects;

        public MasterAttribute() { }
    }

}
