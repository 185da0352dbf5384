/*
 * Carries drawing settings as public fields with no logic; defColor has 4 floats and texSB is a
 * 16-by-4 float table, both allocated at construction.
 */
namespace com.garnorex.ellicia.m3g
{
    public class RenderState
    {

        public RenderState()
        {

        }

        public enum RenderMode
        {
            LIGHT,
            ALL,
            REPLACE,
            TRANS
        };

        public RenderMode mRenderMode;
        public int lightCount;
        public bool ambientLight;
        public bool existVertexColor;
        public bool renderFlag;
        public int blending;
        public int texCount;
        public World.Blend worldBlend;
        public float[] defColor = new float[4];
        public float[,] texSB = new float[16, 4];
    }
}
