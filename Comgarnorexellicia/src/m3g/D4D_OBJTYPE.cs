/*
 * Numbers the 3D object types, with −1 for no type and 1 to 22 for the rest.
 */
namespace com.garnorex.ellicia.m3g
{
    public enum D4D_OBJTYPE
    {
        TYPE_NULL = -1,
        TYPE_ANIMATIONCONTROLLER = 1,
        TYPE_ANIMATIONTRACK = 2,
        TYPE_APPEARANCE = 3,
        TYPE_BACKGROUND = 4,
        TYPE_CAMERA = 5,
        TYPE_COMPOSITINGMODE = 6,
        TYPE_FOG = 7,
        TYPE_POLYGONMODE = 8,
        TYPE_GROUP = 9,
        TYPE_IMAGE2D = 10,
        TYPE_TRIANGLESTRIPARRAY = 11,
        TYPE_LIGHT = 12,
        TYPE_MATERIAL = 13,
        TYPE_MESH = 14,
        TYPE_MORPHINGMESH = 15,
        TYPE_SKINNEDMESH = 16,
        TYPE_TEXTURE2D = 17,
        TYPE_SPRITE = 18,
        TYPE_KEYFRAMESEQUENCE = 19,
        TYPE_VERTEXARRAY = 20,
        TYPE_VERTEXBUFFER = 21,
        TYPE_WORLD = 22,
        // Other spellings World uses for the same types.
        TYPE_SPRITE3D = TYPE_SPRITE,
        TYPE_MORPHING_MESH = TYPE_MORPHINGMESH
    }
}
