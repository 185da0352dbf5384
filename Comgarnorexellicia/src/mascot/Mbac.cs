namespace com.garnorex.ellicia.mascot {
    /// <summary>
    /// Model read from an "MB" resource: vertices, normals, polygons and bones. Quads are kept as
    /// two triangles; every vertex belongs to exactly one bone.
    /// </summary>
    public class Mbac
    {
        public int version;
        public int vertex_format;
        public int normal_format;
        public int polygon_format;
        public int bone_format;

        public int vertex_num;
        /// <summary>x, y, z per vertex in the space of its bone.</summary>
        public float[] vertices;
        /// <summary>x, y, z per vertex with 1.0 as unit length, or null when the model has none.</summary>
        public float[] normals;
        public short[] vertex_bone;

        public int tri_num;
        /// <summary>Three vertex indices per triangle.</summary>
        public int[] tri_vertex;
        /// <summary>u, v per corner in texels of the texture.</summary>
        public float[] tri_uv;
        /// <summary>Texture number per triangle; -1 for a flat coloured one.</summary>
        public int[] tri_texture;
        /// <summary>Blend mode per triangle: 0 normal, 1 half, 2 add, 3 subtract.</summary>
        public int[] tri_blend;
        /// <summary>0xRRGGBB per triangle; white for textured ones.</summary>
        public int[] tri_color;
        /// <summary>How many textures the polygons number.</summary>
        public int texture_num;

        public int bone_num;
        public short[] bones_parents;
        public global::com.tordetra.ui.util3d.Transform[] bones_localMat;

        private int tri_count;

        public Mbac ()
        {
            vertices = new float[0];
            vertex_bone = new short[0];
            tri_vertex = new int[0];
            tri_uv = new float[0];
            tri_texture = new int[0];
            tri_blend = new int[0];
            tri_color = new int[0];
            bones_parents = new short[0];
            bones_localMat = new global::com.tordetra.ui.util3d.Transform[0];
        }

        /// <summary>
        /// Returns null when the first two bytes are not "MB". Layout: 16-bit version, then (from
        /// version 5) one byte each for the vertex, normal, polygon and bone formats, then the
        /// 16-bit counts of vertices, textured triangles, textured quads and bones. Packed
        /// sections are bit streams, least significant bit first, as Resource reads them.
        /// </summary>
        public static Mbac create (sbyte[] data)
        {
            global::com.garnorex.ellicia.media.Resource res = new global::com.garnorex.ellicia.media.Resource (data);
            byte[] magic = new byte[2];
            for (int index = 0; index < 2; index++) {
                magic[index] = (byte) res.readSignedInt (8);
            }
            if (global::System.Text.Encoding.ASCII.GetString (magic) != "MB") {
                return null;
            }
            Mbac mbac = new Mbac ();
            mbac.version = res.readUnsignedInt (16);
            // Files before version 5 carry no format bytes and always use the plain formats.
            if (mbac.version >= 5) {
                mbac.vertex_format = res.readUnsignedInt (8);
                mbac.normal_format = res.readUnsignedInt (8);
                mbac.polygon_format = res.readUnsignedInt (8);
                mbac.bone_format = res.readUnsignedInt (8);
            } else {
                mbac.vertex_format = 1;
                mbac.normal_format = 0;
                mbac.polygon_format = 1;
                mbac.bone_format = 1;
            }
            mbac.vertex_num = res.readUnsignedInt (16);
            int t3Num = res.readUnsignedInt (16);
            int t4Num = res.readUnsignedInt (16);
            mbac.bone_num = res.readUnsignedInt (16);
            int f3Num = 0;
            int f4Num = 0;
            int colorNum = 0;
            if (mbac.polygon_format >= 3) {
                f3Num = res.readUnsignedInt (16);
                f4Num = res.readUnsignedInt (16);
                mbac.texture_num = res.readUnsignedInt (16);
                int patternNum = res.readUnsignedInt (16);
                colorNum = res.readUnsignedInt (16);
                // Two words per texture and pattern describe pattern animation, which is not used.
                for (int index = 0; index < mbac.texture_num * patternNum; index++) {
                    res.readUnsignedInt (16);
                    res.readUnsignedInt (16);
                }
            }
            int triNum = t3Num + t4Num * 2 + f3Num + f4Num * 2;
            mbac.tri_num = triNum;
            mbac.tri_vertex = new int[triNum * 3];
            mbac.tri_uv = new float[triNum * 6];
            mbac.tri_texture = new int[triNum];
            mbac.tri_blend = new int[triNum];
            mbac.tri_color = new int[triNum];

            read_vertices (mbac, res);
            if (mbac.normal_format != 0) {
                read_normals (mbac, res);
            }
            if (mbac.polygon_format >= 3) {
                read_packed_polygons (mbac, res, f3Num, f4Num, colorNum, t3Num, t4Num);
            } else {
                read_plain_polygons (mbac, res, t3Num, t4Num);
            }
            read_bones (mbac, res);
            // The 20-byte trailer that closes the file is not needed.
            return mbac;
        }

        private static void align (global::com.garnorex.ellicia.media.Resource res)
        {
            if (res.bitSeek > 0) {
                res.bitSeek = 0;
                res.byteSeek++;
            }
        }

        /// <summary>
        /// Format 1 is three signed 16-bit words per vertex. Format 2 is runs: an 8-bit head whose
        /// top two bits pick the width of each value (8, 10, 13 or 16 bits) and whose low six bits
        /// are the run length less one, then that many vertices of three signed values.
        /// </summary>
        private static void read_vertices (Mbac mbac, global::com.garnorex.ellicia.media.Resource res)
        {
            mbac.vertices = new float[mbac.vertex_num * 3];
            if (mbac.vertex_format == 2) {
                int[] widths = new int[] { 8, 10, 13, 16 };
                int done = 0;
                while (done < mbac.vertex_num) {
                    int head = res.readUnsignedInt (8);
                    int width = widths[head >> 6];
                    int run = (head & 63) + 1;
                    for (int index = 0; index < run && done < mbac.vertex_num; index++, done++) {
                        for (int axis = 0; axis < 3; axis++) {
                            mbac.vertices[done * 3 + axis] = res.readSignedInt (width);
                        }
                    }
                }
                align (res);
            } else {
                for (int index = 0; index < mbac.vertices.Length; index++) {
                    mbac.vertices[index] = res.readSignedInt (16);
                }
            }
        }

        /// <summary>
        /// Format 1 is three signed 16-bit words per normal with 4096 as 1.0. Format 2 packs x in
        /// 7 bits (64 as 1.0); x = -64 means an axis normal named by a 3-bit code (+X, +Y, +Z,
        /// -X, -Y, -Z), otherwise 7 bits of y and a sign bit for z follow and z makes the length
        /// one.
        /// </summary>
        private static void read_normals (Mbac mbac, global::com.garnorex.ellicia.media.Resource res)
        {
            mbac.normals = new float[mbac.vertex_num * 3];
            for (int index = 0; index < mbac.vertex_num; index++) {
                float x, y, z;
                if (mbac.normal_format == 2) {
                    int packedX = res.readSignedInt (7);
                    if (packedX == -64) {
                        int code = res.readUnsignedInt (3);
                        float sign = code < 3 ? 1f : -1f;
                        x = code % 3 == 0 ? sign : 0f;
                        y = code % 3 == 1 ? sign : 0f;
                        z = code % 3 == 2 ? sign : 0f;
                    } else {
                        x = packedX / 64f;
                        y = res.readSignedInt (7) / 64f;
                        float rest = 1f - x * x - y * y;
                        z = rest > 0f ? (float) global::System.Math.Sqrt (rest) : 0f;
                        if (res.readUnsignedInt (1) != 0) {
                            z = -z;
                        }
                    }
                } else {
                    x = res.readSignedInt (16) / 4096f;
                    y = res.readSignedInt (16) / 4096f;
                    z = res.readSignedInt (16) / 4096f;
                }
                mbac.normals[index * 3] = x;
                mbac.normals[index * 3 + 1] = y;
                mbac.normals[index * 3 + 2] = z;
            }
            align (res);
        }

        /// <summary>
        /// Plain polygons: per triangle a 16-bit attribute, three 16-bit vertex indices and six
        /// 8-bit texel coordinates; quads the same with four indices and eight coordinates.
        /// </summary>
        private static void read_plain_polygons (Mbac mbac, global::com.garnorex.ellicia.media.Resource res, int t3Num, int t4Num)
        {
            int[] corner = new int[4];
            int[] uv = new int[8];
            for (int poly = 0; poly < t3Num + t4Num; poly++) {
                int count = poly < t3Num ? 3 : 4;
                int attribute = res.readUnsignedInt (16);
                for (int index = 0; index < count; index++) {
                    corner[index] = res.readUnsignedInt (16);
                }
                for (int index = 0; index < count * 2; index++) {
                    uv[index] = res.readUnsignedInt (8);
                }
                add_polygon (mbac, count, corner, uv, attribute, -1);
            }
            mbac.texture_num = max_texture (mbac) + 1;
        }

        /// <summary>
        /// Packed polygons. Flat coloured ones come first when there are any: a header of 8-bit
        /// widths (attribute, vertex index, colour component, colour number, one unused), the
        /// colour table (r, g, b each), then per polygon the attribute, the indices and the colour
        /// number. Textured ones follow: 8-bit widths (attribute, vertex index, texel coordinate,
        /// one unused), then per polygon the attribute, the indices and u, v per corner.
        /// </summary>
        private static void read_packed_polygons (Mbac mbac, global::com.garnorex.ellicia.media.Resource res, int f3Num, int f4Num, int colorNum, int t3Num, int t4Num)
        {
            int[] corner = new int[4];
            int[] uv = new int[8];
            if (f3Num + f4Num > 0) {
                int attributeBits = res.readUnsignedInt (8);
                int vertexBits = res.readUnsignedInt (8);
                int colorBits = res.readUnsignedInt (8);
                int colorIdBits = res.readUnsignedInt (8);
                res.readUnsignedInt (8);
                int[] colors = new int[colorNum];
                for (int index = 0; index < colorNum; index++) {
                    int r = res.readUnsignedInt (colorBits);
                    int g = res.readUnsignedInt (colorBits);
                    int b = res.readUnsignedInt (colorBits);
                    // Components are widened to 8 bits, so the largest value gives 255.
                    int max = (1 << colorBits) - 1;
                    colors[index] = (r * 255 / max) << 16 | (g * 255 / max) << 8 | (b * 255 / max);
                }
                for (int poly = 0; poly < f3Num + f4Num; poly++) {
                    int count = poly < f3Num ? 3 : 4;
                    int attribute = res.readUnsignedInt (attributeBits);
                    for (int index = 0; index < count; index++) {
                        corner[index] = res.readUnsignedInt (vertexBits);
                    }
                    int colorId = res.readUnsignedInt (colorIdBits);
                    add_polygon (mbac, count, corner, null, attribute, colors[colorId]);
                }
            }
            if (t3Num + t4Num > 0) {
                int attributeBits = res.readUnsignedInt (8);
                int vertexBits = res.readUnsignedInt (8);
                int uvBits = res.readUnsignedInt (8);
                res.readUnsignedInt (8);
                for (int poly = 0; poly < t3Num + t4Num; poly++) {
                    int count = poly < t3Num ? 3 : 4;
                    int attribute = res.readUnsignedInt (attributeBits);
                    for (int index = 0; index < count; index++) {
                        corner[index] = res.readUnsignedInt (vertexBits);
                    }
                    for (int index = 0; index < count * 2; index++) {
                        uv[index] = res.readUnsignedInt (uvBits);
                    }
                    add_polygon (mbac, count, corner, uv, attribute, -1);
                }
            }
            align (res);
            if (mbac.texture_num == 0) {
                mbac.texture_num = max_texture (mbac) + 1;
            }
        }

        /// <summary>
        /// Attribute bits: bit 0 colour-key transparency (every texture is keyed, see
        /// MObj.addAlpha), bits 1-2 the blend mode, the rest the texture number. A quad a, b, c, d
        /// is a strip and becomes a, b, c and c, b, d.
        /// </summary>
        private static void add_polygon (Mbac mbac, int count, int[] corner, int[] uv, int attribute, int color)
        {
            int[] order = count == 3 ? new int[] { 0, 1, 2 } : new int[] { 0, 1, 2, 2, 1, 3 };
            for (int index = 0; index < order.Length; index++) {
                int tri = mbac.tri_count + index / 3;
                int slot = tri * 3 + index % 3;
                mbac.tri_vertex[slot] = corner[order[index]];
                if (uv != null) {
                    mbac.tri_uv[slot * 2] = uv[order[index] * 2];
                    mbac.tri_uv[slot * 2 + 1] = uv[order[index] * 2 + 1];
                }
                mbac.tri_blend[tri] = (attribute >> 1) & 3;
                mbac.tri_texture[tri] = uv != null ? attribute >> 3 : -1;
                mbac.tri_color[tri] = uv != null ? 0xFFFFFF : color;
            }
            mbac.tri_count += order.Length / 3;
        }

        private static int max_texture (Mbac mbac)
        {
            int max = -1;
            for (int tri = 0; tri < mbac.tri_num; tri++) {
                if (mbac.tri_texture[tri] > max) {
                    max = mbac.tri_texture[tri];
                }
            }
            return max;
        }

        /// <summary>
        /// Per bone: 16-bit count of the vertices it owns (bones own consecutive runs, in order),
        /// signed 16-bit parent (-1 for a root), then a 3x4 matrix row by row in signed 16-bit
        /// words, rotation with 4096 as 1.0 and translation raw, as Mtra reads code 0.
        /// </summary>
        private static void read_bones (Mbac mbac, global::com.garnorex.ellicia.media.Resource res)
        {
            mbac.vertex_bone = new short[mbac.vertex_num];
            mbac.bones_parents = new short[mbac.bone_num];
            mbac.bones_localMat = new global::com.tordetra.ui.util3d.Transform[mbac.bone_num];
            int first = 0;
            for (int bone = 0; bone < mbac.bone_num; bone++) {
                int owned = res.readUnsignedInt (16);
                mbac.bones_parents[bone] = (short) res.readSignedInt (16);
                float[] matrix = new float[16];
                for (int row = 0; row < 3; row++) {
                    for (int column = 0; column < 3; column++) {
                        matrix[row * 4 + column] = res.readSignedInt (16) / 4096f;
                    }
                    matrix[row * 4 + 3] = res.readSignedInt (16);
                }
                matrix[15] = 1f;
                global::com.tordetra.ui.util3d.Transform transform = new global::com.tordetra.ui.util3d.Transform ();
                transform.ToMatrix (matrix);
                transform.Transpose ();
                mbac.bones_localMat[bone] = transform;
                for (int index = first; index < first + owned && index < mbac.vertex_num; index++) {
                    mbac.vertex_bone[index] = (short) bone;
                }
                first += owned;
            }
        }

        /// <summary>
        /// Joins the parts into one figure. The parts share one skeleton, so the bones of the part
        /// with the most bones are kept; vertices and polygons are appended in order, and each
        /// part's texture numbers are moved past the textures of the parts before it, so the
        /// caller's texture array lists the parts' textures in the same order.
        /// </summary>
        public static global::com.tordetra.ui.graphics3d.Figure createFigure (Mbac[] mbacs)
        {
            Mbac merged = new Mbac ();
            Mbac skeleton = merged;
            int vertexNum = 0;
            int triNum = 0;
            for (int part = 0; part < mbacs.Length; part++) {
                vertexNum += mbacs[part].vertex_num;
                triNum += mbacs[part].tri_num;
                if (mbacs[part].bone_num > skeleton.bone_num) {
                    skeleton = mbacs[part];
                }
            }
            merged.vertex_num = vertexNum;
            merged.vertices = new float[vertexNum * 3];
            merged.vertex_bone = new short[vertexNum];
            merged.tri_num = triNum;
            merged.tri_vertex = new int[triNum * 3];
            merged.tri_uv = new float[triNum * 6];
            merged.tri_texture = new int[triNum];
            merged.tri_blend = new int[triNum];
            merged.tri_color = new int[triNum];
            merged.bone_num = skeleton.bone_num;
            merged.bones_parents = skeleton.bones_parents;
            merged.bones_localMat = skeleton.bones_localMat;
            int vertexBase = 0;
            int triBase = 0;
            int textureBase = 0;
            for (int part = 0; part < mbacs.Length; part++) {
                Mbac mbac = mbacs[part];
                global::System.Array.Copy (mbac.vertices, 0, merged.vertices, vertexBase * 3, mbac.vertex_num * 3);
                global::System.Array.Copy (mbac.vertex_bone, 0, merged.vertex_bone, vertexBase, mbac.vertex_num);
                if (mbac.normals != null) {
                    if (merged.normals == null) {
                        merged.normals = new float[vertexNum * 3];
                    }
                    global::System.Array.Copy (mbac.normals, 0, merged.normals, vertexBase * 3, mbac.vertex_num * 3);
                }
                for (int tri = 0; tri < mbac.tri_num; tri++) {
                    for (int index = 0; index < 3; index++) {
                        merged.tri_vertex[(triBase + tri) * 3 + index] = mbac.tri_vertex[tri * 3 + index] + vertexBase;
                    }
                    merged.tri_texture[triBase + tri] = mbac.tri_texture[tri] < 0 ? -1 : mbac.tri_texture[tri] + textureBase;
                    merged.tri_blend[triBase + tri] = mbac.tri_blend[tri];
                    merged.tri_color[triBase + tri] = mbac.tri_color[tri];
                }
                global::System.Array.Copy (mbac.tri_uv, 0, merged.tri_uv, triBase * 6, mbac.tri_num * 6);
                vertexBase += mbac.vertex_num;
                triBase += mbac.tri_num;
                textureBase += mbac.texture_num;
            }
            merged.texture_num = textureBase;
            global::com.tordetra.ui.graphics3d.MObj mobj = global::com.tordetra.ui.graphics3d.MObj.create (ref merged);
            global::com.tordetra.ui.graphics3d.Figure figure = new global::com.tordetra.ui.graphics3d.Figure ();
            figure.setMObject (mobj);
            figure.r = mobj.r;
            return figure;
        }

        public void dispose ()
        {
            vertices = null;
            normals = null;
            vertex_bone = null;
            tri_vertex = null;
            tri_uv = null;
            tri_texture = null;
            tri_blend = null;
            tri_color = null;
            bones_parents = null;
            bones_localMat = null;
        }
    }
}
