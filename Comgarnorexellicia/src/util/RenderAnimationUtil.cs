/*
 * Builds a RenderAnimation from a mode name and a comma-separated pattern string. MODE_FADEINOUT
 * is the only mode handled and gives a FadeInFadeOut over the pattern's integers; any other mode
 * gives null.
 */
namespace com.garnorex.ellicia.util {
    using System;
    using com.garnorex.ellicia;
    using com.garnorex.ellicia.field.animation;
    using com.garnorex.ellicia.ui;

    public abstract class RenderAnimationUtil{
        public static String MODE_FADEINOUT = "FADEINOUT";

        protected RenderAnimationUtil() {
        }

        /// <summary>
        /// モードと、パターンを指定して、RenderAnimationのインスタンスを作成して返します。
        /// </summary>
        /// <param name="mode">String</param>
        /// <param name="pattern">String</param>
        /// <returns>RenderAnimation</returns>
        public static RenderAnimation create(String mode, String pattern) {
            // mode must not be null, since Equals is called on it.
            if (mode.Equals(MODE_FADEINOUT)) {
                return new FadeInFadeOut(parseIntPattern(pattern));
            }
            return null;
        }
        
        /// <summary>
        /// パターンの文字列を解析して、int配列に変換して返します。
        /// </summary>
        /// <param name="pattern">String</param>
        /// <returns>int[]</returns>
        private static int[] parseIntPattern(String pattern) {
            // Each comma-separated piece becomes one int in order, so "10,20,30" gives {10, 20,
            // 30}.
            String[] strings = StringUtil.split(pattern, ',');
            int[] ints = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++) {
                ints[i] = Integer.parseInt(strings[i]);
            }
            return ints;
        }

    }
} 
