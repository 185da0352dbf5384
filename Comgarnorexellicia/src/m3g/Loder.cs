/*
 * Loads a binary scene stream into a World. After a short header check it either hands the whole
 * buffer to MCLoder, or walks sections of typed object records. Each record is a type byte, a
 * 32-bit payload length and the payload, which a matching perse method decodes. Decoded objects
 * are appended to the static mLoadObj list, and later records refer to earlier ones by their index
 * there, so a referenced object must appear earlier in the stream. When loading ends, the list is
 * passed to the World that was found, if any, and then cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.garnorex.ellicia.media;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.m3g
{
	public class Loder
	{
		/// <summary>
		/// Object table for the load in progress. The first decoded record lands at index 2, and
		/// every reference read by the perse methods is an index into this list. readD4D clears it
		/// at the start and at the end of each load.
		/// </summary>
		public static List<D4DObject> mLoadObj = new List<D4DObject>();

		public Loder()
		{
		}

		/// <summary>
		/// With ObjType 0 it returns MCLoder's result, chosen when the byte after the first three
		/// is zero. Otherwise it sets ObjType 1 and returns the parsed World, or null if no world
		/// record was decoded. Any exception thrown while parsing records, including
		/// InvalidDataException from checkCount, is caught and traced. Whatever was decoded up to
		/// that point is still used.
		/// </summary>
		public static object readD4D(sbyte[] data, ref int ObjType)
		{
			World world = null;
			Resource resource = new Resource(data);
			// The first three bytes are skipped, and the fourth byte selects the loader.
			resource.byteSeek += 3;
			if (resource.readSignedInt(8) == 0)
			{
				ObjType = 0;
				// Both the byte cursor and the bit cursor go back to the start, so MCLoder sees
				// the whole buffer.
				resource.bitSeek = (resource.byteSeek = 0);
				return MCLoder.read(resource);
			}
			ObjType = 1;
			// num is an absolute byte offset: at each section boundary, parsing stops once the
			// cursor has reached it.
			int num = resource.readSignedInt(32);
			// Read only to advance the cursor; the value is not used.
			int num2 = resource.readUnsignedInt(16);
			Tools.trace(string.Empty + num);
			// The two nulls take indices 0 and 1, so a reference of 0 or 1 yields null after the
			// cast and the first real object gets index 2.
			mLoadObj.Clear();
			mLoadObj.Add(null);
			mLoadObj.Add(null);
			// num3 and num6 only count records in step with the list; nothing else reads them.
			int num3 = 2;
			resource.byteSeek++;
			// When this 32-bit value is 13, another 13 bytes are skipped before the first section
			// length is read.
			if (resource.readUnsignedInt(32) == 13)
			{
				resource.byteSeek += 9;
				resource.byteSeek += 4;
			}
			// num4 is the byte length of the current section, and num5 is the offset where its
			// first record begins.
			int num4 = resource.readUnsignedInt(32);
			Tools.trace(string.Empty + num4);
			int num5 = resource.byteSeek;
			int num6 = 0;
			try
			{
				while (resource.byteSeek <= resource.data.Length)
				{
					int num7 = resource.byteSeek;
					// Once the records read since num5 reach num4 bytes, the section is done. Four
					// bytes are skipped, and the stream ends if the cursor has reached num.
					// Otherwise five more bytes are skipped, the next section length is read, and
					// num5 and num7 are reset to its first record.
					if (num4 <= num7 - num5)
					{
						resource.byteSeek += 4;
						if (resource.byteSeek >= num)
						{
							break;
						}
						resource.byteSeek += 5;
						num4 = resource.readUnsignedInt(32);
						num7 = (num5 = resource.byteSeek);
					}

					// Record header: one type byte, then the 32-bit payload length num8.
					byte b = (byte)resource.readUnsignedInt(8);
					uint num8 = (uint)resource.readUnsignedInt(32);
					// Skipped types keep this placeholder, so list indices stay aligned with
					// record order.
					D4DObject d4DObject = new D4DObject();
					bool flag = false;
					// The type codes that are not parsed (background, camera, fog, sprite) set
					// flag so their payload is skipped. Unknown codes leave an empty D4DObject in
					// the list, and their payload is skipped as well.
					switch ((D4D_OBJTYPE)b)
					{
						case D4D_OBJTYPE.TYPE_ANIMATIONCONTROLLER:
							d4DObject = perseAnimationController(resource);
							break;
						case D4D_OBJTYPE.TYPE_ANIMATIONTRACK:
							d4DObject = perseAnimationTrack(resource);
							break;
						case D4D_OBJTYPE.TYPE_APPEARANCE:
							d4DObject = perseAppearance(resource);
							break;
						case D4D_OBJTYPE.TYPE_BACKGROUND:
							flag = true;
							break;
						case D4D_OBJTYPE.TYPE_CAMERA:
							flag = true;
							break;
						case D4D_OBJTYPE.TYPE_COMPOSITINGMODE:
							d4DObject = perseCompositingMode(resource);
							break;
						case D4D_OBJTYPE.TYPE_FOG:
							flag = true;
							break;
						case D4D_OBJTYPE.TYPE_POLYGONMODE:
							d4DObject = persePolygonMode(resource);
							break;
						case D4D_OBJTYPE.TYPE_GROUP:
							d4DObject = perseGroup(resource);
							break;
						case D4D_OBJTYPE.TYPE_IMAGE2D:
							d4DObject = perseImage2D(resource);
							break;
						case D4D_OBJTYPE.TYPE_TRIANGLESTRIPARRAY:
							d4DObject = perseTriangleStripArray(resource);
							break;
						case D4D_OBJTYPE.TYPE_LIGHT:
							d4DObject = perseLight(resource);
							break;
						case D4D_OBJTYPE.TYPE_MATERIAL:
							d4DObject = perseMaterial(resource);
							break;
						case D4D_OBJTYPE.TYPE_MESH:
							d4DObject = perseMesh(resource);
							break;
						case D4D_OBJTYPE.TYPE_MORPHINGMESH:
							d4DObject = perseMorphingMesh(resource);
							break;
						case D4D_OBJTYPE.TYPE_SKINNEDMESH:
							d4DObject = perseSkinnedMesh(resource);
							break;
						case D4D_OBJTYPE.TYPE_TEXTURE2D:
							d4DObject = perseTexture2D(resource);
							break;
						case D4D_OBJTYPE.TYPE_SPRITE:
							flag = true;
							break;
						case D4D_OBJTYPE.TYPE_KEYFRAMESEQUENCE:
							d4DObject = perseKeyframeSequence(resource);
							break;
						case D4D_OBJTYPE.TYPE_VERTEXARRAY:
							d4DObject = perseVertexArray(resource);
							break;
						case D4D_OBJTYPE.TYPE_VERTEXBUFFER:
							d4DObject = perseVertexBuffer(resource);
							break;
						case D4D_OBJTYPE.TYPE_WORLD:
							d4DObject = perseWorld(resource);
							// If more than one world record occurs, the last one is the one
							// returned and given the list.
							world = (World)d4DObject;
							break;
						default:
							flag = true;
							break;
					}

					if (flag)
					{
						// Skips an unsupported object's payload by advancing num8 bytes.
						resource.byteSeek += (int)num8;
					}
					num6++;
					num3++;
					// Every record, skipped or decoded, adds exactly one entry, so an object's
					// index is always its record position plus 2.
					mLoadObj.Add(d4DObject);
					int num9 = resource.byteSeek;
					// A record must consume exactly its 5 header bytes plus num8 payload bytes,
					// counted from num7. For num8 = 20 the cursor must have moved 25 bytes;
					// otherwise parsing stops and the objects decoded so far are kept.
					if (num9 - num7 != (long)(ulong)(num8 + 5))
					{
						break;
					}
				}
			}
			catch (Exception)
			{
				Tools.trace("Loder ERROR!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			}
			resource.dispose();
			if (world != null)
			{
				world.setObjest(mLoadObj);
			}
			mLoadObj.Clear();
			return world;
		}

		/// <summary>
		/// Reads the fields every object type starts with: a user ID, a counted list of animation
		/// track references, and a counted list of user parameters. Track reference 0 is skipped;
		/// any other must name an AnimationTrack already in mLoadObj. Each user parameter is an ID,
		/// a byte length and that many bytes, all read and dropped, so 8 bytes is the per-entry
		/// minimum.
		/// </summary>
		private static void perseObject3D(D4DObject obj, Resource res)
		{
			int num = res.readUnsignedInt(32);
			obj.SetUserID(num);
			int num2 = res.readUnsignedInt(32);
			// Each track reference is 4 bytes, so 3 tracks need at least 12 bytes left.
			checkCount(res, num2, 4);
			for (int i = 0; i < num2; i++)
			{
				num = res.readUnsignedInt(32);
				if (num > 0)
				{
					obj.addAnimation((AnimationTrack)mLoadObj[num]);
				}
			}
			int num3 = res.readUnsignedInt(32);
			checkCount(res, num3, 8);
			for (int j = 0; j < num3; j++)
			{
				num = res.readUnsignedInt(32);
				int num4 = res.readUnsignedInt(32);
				checkCount(res, num4, 1);
				for (int k = 0; k < num4; k++)
				{
					byte b = (byte)res.readUnsignedInt(8);
				}
			}
		}

		/// <summary>
		/// Reads speed, weight, active interval start and end, position and time, in that stream
		/// order. The time comes last but is passed to both SetSpeed and SetPosition, so every
		/// value is read before any setter runs.
		/// </summary>
		private static AnimationController perseAnimationController(Resource res)
		{
			AnimationController animationController = new AnimationController();
			perseObject3D(animationController, res);
			float speed = readFloat(res);
			float weight = readFloat(res);
			int activeIntervalStart = res.readSignedInt(32);
			int activeIntervalEnd = res.readSignedInt(32);
			float position = readFloat(res);
			int time = res.readSignedInt(32);
			animationController.SetSpeed(speed, time);
			animationController.SetWeight(weight);
			animationController.SetActiveInterval(activeIntervalStart, activeIntervalEnd);
			animationController.SetPosition(position, time);
			return animationController;
		}

		/// <summary>
		/// Copies the user ID and the animation track list. Some constructors need data that
		/// follows the common header in the stream. Those types parse the header into a temporary
		/// object first, then copy it over with this once the real object exists.
		/// </summary>
		private static void CopyD4DObject(D4DObject src, D4DObject dst)
		{
			dst.SetUserID(src.GetUserID());
			int animationTrackCount = src.GetAnimationTrackCount();
			for (int i = 0; i < animationTrackCount; i++)
			{
				dst.addAnimation(src.GetAnimationTrack(i));
			}
		}

		/// <summary>
		/// The keyframe sequence and controller slots must come earlier in the stream, and a
		/// controller reference of 0 leaves the controller null. The third value is cast straight
		/// to AnimationTrack.Field.
		/// </summary>
		private static AnimationTrack perseAnimationTrack(Resource res)
		{
			D4DObject d4DObject = new D4DObject();
			perseObject3D(d4DObject, res);
			int num = res.readUnsignedInt(32);
			KeyframeSequence keyframeSequence = (KeyframeSequence)mLoadObj[num];
			num = res.readUnsignedInt(32);
			AnimationController controller = (AnimationController)mLoadObj[num];
			int num2 = res.readUnsignedInt(32);
			AnimationTrack animationTrack = new AnimationTrack(keyframeSequence, (AnimationTrack.Field)num2);
			animationTrack.Controller = controller;
			CopyD4DObject(d4DObject, animationTrack);
			return animationTrack;
		}

		/// <summary>
		/// Reads the layer byte, then four 32-bit references and a counted texture list. The second
		/// reference is read and dropped. The others become the compositing mode, polygon mode and
		/// material, and a 0 leaves that property null. Textures are assigned to units 0, 1, … in
		/// stream order.
		/// </summary>
		private static Appearance perseAppearance(Resource res)
		{
			Appearance appearance = new Appearance();
			perseObject3D(appearance, res);
			int layer = res.readUnsignedInt(8);
			appearance.Layer = layer;
			int slot = res.readUnsignedInt(32);
			appearance.composingMode = (CompositingMode)mLoadObj[slot];
			slot = res.readUnsignedInt(32);
			slot = res.readUnsignedInt(32);
			appearance.polygonMode = (PolygonMode)mLoadObj[slot];
			slot = res.readUnsignedInt(32);
			appearance.material = (Material)mLoadObj[slot];
			int num = res.readUnsignedInt(32);
			checkCount(res, num, 4);
			for (int i = 0; i < num; i++)
			{
				slot = res.readUnsignedInt(32);
				appearance.SetTexture(i, (Texture2D)mLoadObj[slot]);
			}
			return appearance;
		}

		private static CompositingMode perseCompositingMode(Resource res)
		{
			CompositingMode compositingMode = new CompositingMode();
			perseObject3D(compositingMode, res);
			// Four flag bytes come first, then the blending byte, the alpha threshold byte and two
			// depth offset floats.
			bool depthTest = readBool(res);
			bool depthWrite = readBool(res);
			bool colorWrite = readBool(res);
			bool alphaWrite = readBool(res);
			compositingMode.DepthTest = depthTest;
			compositingMode.DepthWrite = depthWrite;
			compositingMode.ColorWrite = colorWrite;
			compositingMode.AlphaWrite = alphaWrite;
			int blending = res.readUnsignedInt(8);
			compositingMode.BlendingMode = (CompositingMode.Field)blending;
			float alphaThreshold = res.readUnsignedInt(8);
			// Scales the byte into 0..1: 128 becomes about 0.502.
			alphaThreshold /= 255f;
			compositingMode.AlphaThreshold = alphaThreshold;
			float depthOffsetFactor = readFloat(res);
			float depthOffsetUnits = readFloat(res);
			compositingMode.DepthOffsetFactor = depthOffsetFactor;
			compositingMode.DepthOffsetUnits = depthOffsetUnits;
			return compositingMode;
		}

		/// <summary>
		/// Culling, shading and winding bytes are cast straight to PolygonMode.Field, followed by
		/// three flag bytes.
		/// </summary>
		private static PolygonMode persePolygonMode(Resource res)
		{
			PolygonMode polygonMode = new PolygonMode();
			perseObject3D(polygonMode, res);
			int culling = res.readUnsignedInt(8);
			int shading = res.readUnsignedInt(8);
			int winding = res.readUnsignedInt(8);
			polygonMode.Culling = (PolygonMode.Field)culling;
			polygonMode.Shading = (PolygonMode.Field)shading;
			polygonMode.Winding = (PolygonMode.Field)winding;
			bool twoSidedLighting = readBool(res);
			bool localCameraLighting = readBool(res);
			bool perspectibeCorrection = readBool(res);
			polygonMode.TwoSidedLighting = twoSidedLighting;
			polygonMode.LoculCameraLighting = localCameraLighting;
			polygonMode.PerspectibeCorrection = perspectibeCorrection;
			return polygonMode;
		}

		/// <summary>
		/// Builds a new Group. The overload below fills a Group passed in, which lets perseWorld
		/// give a World the same node and child data.
		/// </summary>
		private static Group perseGroup(Resource res)
		{
			Group group_ = new Group();
			perseGroup(group_, res);
			return group_;
		}

		/// <summary>
		/// Children are added in stream order. Each reference must name a slot holding a Node; a
		/// failed cast throws, and readD4D's catch ends the whole load.
		/// </summary>
		private static void perseGroup(Group _group, Resource res)
		{
			perseNode(_group, res);
			int num = res.readUnsignedInt(32);
			checkCount(res, num, 4);
			for (int i = 0; i < num; i++)
			{
				int num2 = res.readUnsignedInt(32);
				D4DObject value = new D4DObject();
				value = mLoadObj[num2];
				_group.AddChild((Node)value);
			}
		}

		/// <summary>
		/// Reads the transformable part, then rendering and picking flags, the alpha factor byte
		/// and the scope. The alpha factor is the raw signed byte turned into a float without
		/// scaling, so a byte of 0x40 becomes 64. When the trailing flag is set, two signed bytes
		/// and two 32-bit values follow; they are read only to advance the cursor.
		/// </summary>
		private static void perseNode(Node node, Resource res)
		{
			perseTransformable(node, res);
			bool renderingEnabled = readBool(res);
			bool pickingEnabled = readBool(res);
			float alphaFactor = res.readSignedInt(8);
			int scope = res.readUnsignedInt(32);
			node.RenderingEnable = renderingEnabled;
			node.PickingEnable = pickingEnabled;
			node.AlphaFactor = alphaFactor;
			node.Scope = scope;
			if (readBool(res))
			{
				int num = res.readSignedInt(8);
				int num2 = res.readSignedInt(8);
				int num3 = res.readUnsignedInt(32);
				int num4 = res.readUnsignedInt(32);
			}
		}

		/// <summary>
		/// Two optional blocks follow, each behind a flag byte. The first holds translation, scale,
		/// and an orientation angle followed by its axis, 10 floats in all. The second holds 16
		/// matrix floats.
		/// </summary>
		private static void perseTransformable(Transformable trans, Resource res)
		{
			perseObject3D(trans, res);
			if (readBool(res))
			{
				Vector3D vector3D = new Vector3D(0f, 0f, 0f);
				vector3D.setX(readFloat(res));
				vector3D.setY(readFloat(res));
				vector3D.setZ(readFloat(res));
				trans.translation = new Vector3D(vector3D);
				Vector3D vector3D2 = new Vector3D(0f, 0f, 0f);
				vector3D2.setX(readFloat(res));
				vector3D2.setY(readFloat(res));
				vector3D2.setZ(readFloat(res));
				trans.scale = new Vector3D(vector3D2);
				float angle = readFloat(res);
				Vector3D vector3D3 = new Vector3D(0f, 0f, 0f);
				vector3D3.setX(readFloat(res));
				vector3D3.setY(readFloat(res));
				vector3D3.setZ(readFloat(res));
				trans.SetOrientation(angle, vector3D3.getX(), vector3D3.getY(), vector3D3.getZ());
			}

			if (readBool(res))
			{
				float[] array = new float[16];
				for (int i = 0; i < 16; i++)
				{
					array[i] = readFloat(res);
				}

				// The 16 values are loaded in stream order and then transposed, so the stream
				// holds the transpose of the layout ToMatrix takes.
				trans.Transform.ToMatrix(array);
				trans.Transform.Transpose();
			}
		}

		/// <summary>
		/// Reads format, a flag, width and height. With the flag set, the image is built from its
		/// size alone and no pixel bytes are read. Otherwise a first 32-bit length decides the
		/// layout. 0 means a single counted byte block follows. Any other value is the length of a
		/// leading byte block, after which a second counted block follows, and both blocks plus
		/// that length go to the longer constructor.
		/// </summary>
		private static Image2D perseImage2D(Resource res)
		{
			D4DObject d4DObject = new D4DObject();
			perseObject3D(d4DObject, res);
			Image2D.Field field = (Image2D.Field)res.readUnsignedInt(8);
			bool flag = readBool(res);
			int width = res.readUnsignedInt(32);
			int height = res.readUnsignedInt(32);
			Image2D image2D = null;
			if (flag)
			{
				image2D = new Image2D(field, width, height);
			}
			else
			{
				uint num = 0u;
				uint num2 = 0u;
				byte[] array = null;
				byte[] array2 = null;
				num = (uint)res.readUnsignedInt(32);
				if (num == 0)
				{
					num2 = (uint)res.readUnsignedInt(32);
					checkCount(res, num2, 1);
					array2 = new byte[num2];
					for (int i = 0; i < num2; i++)
					{
						array2[i] = (byte)res.readUnsignedInt(8);
					}

					image2D = new Image2D(field, width, height, array2);
				}
				else
				{
					checkCount(res, num, 1);
					array = new byte[num];
					for (int j = 0; j < num; j++)
					{
						array[j] = (byte)res.readUnsignedInt(8);
					}

					num2 = (uint)res.readUnsignedInt(32);
					checkCount(res, num2, 1);
					array2 = new byte[num2];
					for (int k = 0; k < num2; k++)
					{
						array2[k] = (byte)res.readUnsignedInt(8);
					}

					image2D = new Image2D(field, width, height, array2, (int)num, array);
				}

				array = null;
				array2 = null;
			}

			CopyD4DObject(d4DObject, image2D);
			d4DObject = null;
			return image2D;
		}

		/// <summary>
		/// The flag byte's top bit picks the index form, and its low 7 bits pick the index width: 0
		/// for 32-bit, 1 for 8-bit, 2 for 16-bit. So 0x82 means an explicit list of 16-bit indices,
		/// and 0x01 means a single 8-bit start index. The 32-bit strip lengths follow in both
		/// cases.
		/// </summary>
		private static TriangleStripArray perseTriangleStripArray(Resource res)
		{
			D4DObject d4DObject = new D4DObject();
			perseObject3D(d4DObject, res);
			byte b = (byte)res.readUnsignedInt(8);
			byte b2 = (byte)((b >> 7) & 1);
			b = (byte)(b & 0x7F);
			// Stays -1 when the top bit is clear and the width code is not 0, 1 or 2, since no
			// start index is read then.
			int num = -1;
			int num2 = 0;
			int[] array = null;
			if (b2 == 0)
			{
				switch (b)
				{
					case 0:
						num = res.readUnsignedInt(32);
						break;
					case 1:
						num = res.readUnsignedInt(8);
						break;
					case 2:
						num = res.readUnsignedInt(16);
						break;
				}
			}
			else
			{
				num2 = res.readSignedInt(32);
				// The size check assumes 1 byte per index, the smallest width, as a lower bound.
				checkCount(res, num2, 1);
				array = new int[num2];
				switch (b)
				{
					case 0:
						{
							for (int k = 0; k < num2; k++)
							{
								array[k] = res.readUnsignedInt(32);
							}

							break;
						}
					case 1:
						{
							for (int j = 0; j < num2; j++)
							{
								array[j] = res.readUnsignedInt(8);
							}

							break;
						}
					case 2:
						{
							for (int i = 0; i < num2; i++)
							{
								array[i] = res.readUnsignedInt(16);
							}

							break;
						}
				}
			}

			int num3 = res.readUnsignedInt(32);
			checkCount(res, num3, 4);
			int[] array2 = new int[num3];
			for (int l = 0; l < num3; l++)
			{
				array2[l] = res.readUnsignedInt(32);
			}

			TriangleStripArray triangleStripArray = null;
			if (b2 == 0)
			{
				// A clear top bit uses the start-index constructor; a set one uses the explicit
				// index list.
				triangleStripArray = new TriangleStripArray(num, array2);
			}
			else
			{
				triangleStripArray = new TriangleStripArray(array, array2);
			}

			CopyD4DObject(d4DObject, triangleStripArray);
			d4DObject = null;
			array = null;
			array2 = null;
			return triangleStripArray;
		}

		/// <summary>
		/// After the node data come three attenuation floats, a 3-byte color, a mode byte, then
		/// intensity, spot angle and spot exponent floats.
		/// </summary>
		private static Light perseLight(Resource res)
		{
			Light light = new Light();
			perseNode(light, res);
			float attenuationConstant = readFloat(res);
			float attenuationLinear = readFloat(res);
			float attenuationQuadratic = readFloat(res);
			int color = 0;
			// Packs the color with the first byte highest: bytes 0x12, 0x34, 0x56 give 0x123456.
			for (int num = 2; num >= 0; num--)
			{
				color |= (res.readUnsignedInt(8) & 0xFF) << 8 * num;
			}

			Light.Field mode = (Light.Field)res.readUnsignedInt(8);
			float intensity = readFloat(res);
			float spotAngle = readFloat(res);
			float spotExponent = readFloat(res);
			light.SetAttenuation(attenuationConstant, attenuationLinear, attenuationQuadratic);
			light.Color = color;
			light.Mode = mode;
			light.Intensity = intensity;
			light.SpotAngle = spotAngle;
			light.SpotExponent = spotExponent;
			return light;
		}

		/// <summary>
		/// Reads ambient, diffuse, emissive and specular colors, then a shininess float and a
		/// vertex color tracking flag. Ambient, emissive and specular are 3 bytes each, packed with
		/// the first byte highest.
		/// </summary>
		private static Material perseMaterial(Resource res)
		{
			Material material = new Material();
			perseObject3D(material, res);
			uint num = 0u;
			uint num2 = 0u;
			uint num3 = 0u;
			uint num4 = 0u;
			byte[] array = new byte[4];
			array[0] = (byte)res.readUnsignedInt(8);
			array[1] = (byte)res.readUnsignedInt(8);
			array[2] = (byte)res.readUnsignedInt(8);
			num = ((uint)(array[0] & 0xFF) << 16) | ((uint)(array[1] & 0xFF) << 8) | (byte)(array[2] & 0xFF);
			array[0] = (byte)res.readUnsignedInt(8);
			array[1] = (byte)res.readUnsignedInt(8);
			array[2] = (byte)res.readUnsignedInt(8);
			array[3] = (byte)res.readUnsignedInt(8);
			// Diffuse has 4 bytes, and its fourth byte goes to the top: 0x10, 0x20, 0x30, 0x80
			// give 0x80102030.
			num2 = ((uint)(array[3] & 0xFF) << 24) | ((uint)(array[0] & 0xFF) << 16) | ((uint)(array[1] & 0xFF) << 8) | (byte)(array[2] & 0xFF);
			array[0] = (byte)res.readUnsignedInt(8);
			array[1] = (byte)res.readUnsignedInt(8);
			array[2] = (byte)res.readUnsignedInt(8);
			num3 = ((uint)(array[0] & 0xFF) << 16) | ((uint)(array[1] & 0xFF) << 8) | (byte)(array[2] & 0xFF);
			array[0] = (byte)res.readUnsignedInt(8);
			array[1] = (byte)res.readUnsignedInt(8);
			array[2] = (byte)res.readUnsignedInt(8);
			num4 = ((uint)(array[0] & 0xFF) << 16) | ((uint)(array[1] & 0xFF) << 8) | (byte)(array[2] & 0xFF);
			material.SetColor(Material.Field.AMBIENT, num);
			material.SetColor(Material.Field.DIFFUSE, num2);
			material.SetColor(Material.Field.EMISSIVE, num3);
			material.SetColor(Material.Field.SPECULAR, num4);
			float shininess = readFloat(res);
			material.Shininess = shininess;
			bool vertexColorTracking = readBool(res);
			material.VertexColorTracking = vertexColorTracking;
			return material;
		}

		/// <summary>
		/// Reads the vertex buffer reference into vb and a submesh count. Then it reads one index
		/// buffer reference and one appearance reference per submesh into ib and ap, in matching
		/// order. It returns the submesh count; each submesh needs 8 bytes, which checkCount
		/// enforces before the lists grow.
		/// </summary>
		private static int GetMeshData(ref int vb, ref List<int> ib, ref List<int> ap, Resource res)
		{
			vb = res.readUnsignedInt(32);
			int num = res.readUnsignedInt(32);
			checkCount(res, num, 8);
			for (int i = 0; i < num; i++)
			{
				ib.Add(res.readUnsignedInt(32));
				ap.Add(res.readUnsignedInt(32));
			}

			return num;
		}

		/// <summary>
		/// The node header is parsed into a temporary Node, because D4D_Mesh can only be built once
		/// its buffers are known. copyNode then moves the header fields onto the mesh. Every
		/// referenced slot must hold an object of the cast type, or null for reference 0.
		/// </summary>
		private static D4D_Mesh perseMesh(Resource res)
		{
			Node node = new Node();
			perseNode(node, res);
			int vb = 0;
			List<int> ib = new List<int>();
			List<int> ap = new List<int>();
			int meshData = GetMeshData(ref vb, ref ib, ref ap, res);
			VertexBuffer vb2 = (VertexBuffer)mLoadObj[vb];
			IndexBuffer[] array = new IndexBuffer[meshData];
			Appearance[] array2 = new Appearance[meshData];
			for (int i = 0; i < meshData; i++)
			{
				array[i] = (IndexBuffer)mLoadObj[ib[i]];
				array2[i] = (Appearance)mLoadObj[ap[i]];
			}

			D4D_Mesh d4DMesh = new D4D_Mesh(vb2, meshData, array, array2);
			copyNode(node, d4DMesh);
			array = null;
			array2 = null;
			return d4DMesh;
		}

		/// <summary>
		/// Copies the transformable part and the four node properties set by perseNode. The
		/// optional block perseNode skips is never stored, so nothing of it is carried over.
		/// </summary>
		private static void copyNode(Node src, Node dst)
		{
			copyTransformable(src, dst);
			dst.RenderingEnable = src.RenderingEnable;
			dst.PickingEnable = src.PickingEnable;
			dst.AlphaFactor = src.AlphaFactor;
			dst.Scope = src.Scope;
		}

		/// <summary>
		/// Starts the same way as perseMesh, then reads the morph targets. Each target is a vertex
		/// buffer reference and a float weight, 8 bytes in all. The weights are applied with
		/// SetWeights after construction, in target order.
		/// </summary>
		private static MorphingMesh perseMorphingMesh(Resource res)
		{
			Node node = new Node();
			perseNode(node, res);
			int vb = 0;
			List<int> ib = new List<int>();
			List<int> ap = new List<int>();
			int meshData = GetMeshData(ref vb, ref ib, ref ap, res);
			VertexBuffer vb2 = (VertexBuffer)mLoadObj[vb];
			IndexBuffer[] array = new IndexBuffer[meshData];
			Appearance[] array2 = new Appearance[meshData];
			for (int i = 0; i < meshData; i++)
			{
				array[i] = (IndexBuffer)mLoadObj[ib[i]];
				array2[i] = (Appearance)mLoadObj[ap[i]];
			}

			int num = res.readUnsignedInt(32);
			checkCount(res, num, 8);
			VertexBuffer[] array3 = new VertexBuffer[num];
			float[] array4 = new float[num];
			for (int j = 0; j < num; j++)
			{
				vb = res.readUnsignedInt(32);
				array3[j] = (VertexBuffer)mLoadObj[vb];
				array4[j] = readFloat(res);
			}

			MorphingMesh morphingMesh = new MorphingMesh(vb2, num, array3, meshData, array, array2);
			morphingMesh.SetWeights(array4);
			copyNode(node, morphingMesh);
			node = null;
			return morphingMesh;
		}

		/// <summary>
		/// After the mesh data comes a skeleton reference, which must name a Group. Then come the
		/// bone entries, 16 bytes each: a node reference, first vertex, weight and vertex count.
		/// </summary>
		private static SkinnedMesh perseSkinnedMesh(Resource res)
		{
			Node node = new Node();
			perseNode(node, res);
			int vb = 0;
			List<int> ib = new List<int>();
			List<int> ap = new List<int>();
			int meshData = GetMeshData(ref vb, ref ib, ref ap, res);
			VertexBuffer vb2 = (VertexBuffer)mLoadObj[vb];
			IndexBuffer[] array = new IndexBuffer[meshData];
			Appearance[] array2 = new Appearance[meshData];
			for (int i = 0; i < meshData; i++)
			{
				array[i] = (IndexBuffer)mLoadObj[ib[i]];
				array2[i] = (Appearance)mLoadObj[ap[i]];
			}

			vb = res.readUnsignedInt(32);
			Group skeleton = (Group)mLoadObj[vb];
			SkinnedMesh skinnedMesh = new SkinnedMesh(vb2, meshData, array, array2, skeleton);
			int num = res.readUnsignedInt(32);
			checkCount(res, num, 16);
			for (int j = 0; j < num; j++)
			{
				vb = res.readUnsignedInt(32);
				Node value = new Node();
				value = (Node)mLoadObj[vb];
				// The bone node records its own slot index in mLoadObj.
				value.mIndex = vb;
				int firstVertex = res.readUnsignedInt(32);
				int weight = res.readUnsignedInt(32);
				int vertexCount = res.readUnsignedInt(32);
				// The stream order is first vertex, weight, count, while addTransform takes count,
				// first vertex, weight.
				skinnedMesh.addTransform(value, vertexCount, firstVertex, weight);
			}

			copyNode(node, skinnedMesh);
			node = null;
			// Runs only after every bone is added and the node fields are copied.
			skinnedMesh.calcMatrixPalette();
			return skinnedMesh;
		}

		/// <summary>
		/// Uses a temporary Transformable for the header, because Texture2D needs its Image2D at
		/// construction. The image reference is followed by a 3-byte blend color packed with the
		/// first byte highest. Then come blending, S wrapping, T wrapping, level filter and image
		/// filter bytes, in that stream order.
		/// </summary>
		private static Texture2D perseTexture2D(Resource res)
		{
			Transformable transformable = new Transformable();
			perseTransformable(transformable, res);
			int slot = res.readUnsignedInt(32);
			Image2D image = (Image2D)mLoadObj[slot];
			Texture2D texture2D = new Texture2D(image);
			uint blendColor = 0u;
			for (int num = 2; num >= 0; num--)
			{
				blendColor = (uint)((int)blendColor | ((res.readUnsignedInt(8) & 0xFF) << 8 * num));
			}

			Texture2D.Field blendingMode = (Texture2D.Field)res.readUnsignedInt(8);
			Texture2D.Field wrappingS = (Texture2D.Field)res.readUnsignedInt(8);
			Texture2D.Field wrappingT = (Texture2D.Field)res.readUnsignedInt(8);
			Texture2D.Field levelFilter = (Texture2D.Field)res.readUnsignedInt(8);
			Texture2D.Field imageFilter = (Texture2D.Field)res.readUnsignedInt(8);
			texture2D.BlendColor = (int)blendColor;
			texture2D.BlendingMode = blendingMode;
			texture2D.WrappingS = wrappingS;
			texture2D.WrappingT = wrappingT;
			texture2D.ImageFilter = imageFilter;
			texture2D.LevelFilter = levelFilter;
			copyTransformable(transformable, texture2D);
			transformable = null;
			return texture2D;
		}

		/// <summary>
		/// Copies the common object fields, translation, scale and the Transform value. The
		/// orientation is read back from src as axis and angle and set again on dst.
		/// </summary>
		private static void copyTransformable(Transformable src, Transformable dst)
		{
			CopyD4DObject(src, dst);
			dst.translation = new Vector3D(src.translation);
			dst.scale = new Vector3D(src.scale);
			Vector3D axis = new Vector3D(0f, 0f, 0f);
			float angle = 0f;
			src.GetOrientation(ref axis, ref angle);
			dst.SetOrientation(angle, axis.getX(), axis.getY(), axis.getZ());
			dst.Transform = src.Transform;
		}

		/// <summary>
		/// Reads interpolation, repeat mode and encoding bytes, the duration, two values for
		/// SetValRange, then keyframeCount and valRangeOffset. As used below, valRangeOffset is the
		/// number of keyframes and keyframeCount the number of components in each. Encoding 0
		/// stores each keyframe as a 32-bit time plus raw floats. Encodings 1 and 2 first give
		/// per-component bias and scale arrays, then each keyframe as a time plus quantized
		/// components; any other encoding reads those arrays and no keyframes.
		/// </summary>
		private static KeyframeSequence perseKeyframeSequence(Resource res)
		{
			D4DObject d4DObject = new D4DObject();
			perseObject3D(d4DObject, res);
			int interpolation = res.readUnsignedInt(8);
			int repeatMode = res.readUnsignedInt(8);
			int encoding = res.readUnsignedInt(8);
			int duration = res.readUnsignedInt(32);
			int num = res.readUnsignedInt(32);
			int vertexComponentCount = res.readUnsignedInt(32);
			int keyframeCount = res.readUnsignedInt(32);
			int valRangeOffset = res.readUnsignedInt(32);
			// With encoding 0 this check only rejects a negative count. Otherwise each component
			// needs 8 bytes for its bias and scale floats.
			checkCount(res, keyframeCount, encoding == 0 ? 0 : 8);
			// Each keyframe needs at least its 4-byte time plus one byte per component, which is
			// the 8-bit case.
			checkCount(res, valRangeOffset, 4L + keyframeCount);
			KeyframeSequence keyframeSequence = new KeyframeSequence(valRangeOffset, keyframeCount, (KeyframeSequence.Field)interpolation);
			keyframeSequence.RepeatMode = (KeyframeSequence.Field)repeatMode;
			keyframeSequence.Duration = duration;
			keyframeSequence.SetValRange(num, vertexComponentCount);
			if (encoding == 0)
			{
				for (int j = 0; j < valRangeOffset; j++)
				{
					int num2 = res.readUnsignedInt(32);
					float[] array = new float[keyframeCount];
					for (int k = 0; k < keyframeCount; k++)
					{
						array[k] = readFloat(res);
					}

					keyframeSequence.SetKeyFrame(j, num2, ref array);
					array = null;
				}
			}
			else
			{
				float[] array2 = new float[keyframeCount];
				for (int i = 0; i < keyframeCount; i++)
				{
					array2[i] = readFloat(res);
				}

				float[] array3 = new float[keyframeCount];
				for (int l = 0; l < keyframeCount; l++)
				{
					array3[l] = readFloat(res);
				}

				if (encoding == 1)
				{
					for (int m = 0; m < valRangeOffset; m++)
					{
						int num3 = res.readUnsignedInt(32);
						byte[] array4 = new byte[keyframeCount];
						float[] array5 = new float[keyframeCount];
						for (int n = 0; n < keyframeCount; n++)
						{
							array4[n] = (byte)res.readUnsignedInt(8);
							// Dequantized as raw / 255 * scale + bias: raw 51 with scale 10 and
							// bias 2 gives 0.2 * 10 + 2 = 4.
							array5[n] = array4[n] / 255f * array3[n] + array2[n];
						}

						keyframeSequence.SetKeyFrame(m, num3, ref array5);
						array4 = null;
						array5 = null;
					}
				}
				else if (encoding == 2)
				{
					for (int num4 = 0; num4 < valRangeOffset; num4++)
					{
						int num5 = res.readUnsignedInt(32);
						ushort[] array6 = new ushort[keyframeCount];
						float[] array7 = new float[keyframeCount];
						for (int num6 = 0; num6 < keyframeCount; num6++)
						{
							// The signed 16-bit read is reinterpreted as unsigned, so -1 becomes
							// 65535 and the value equals scale + bias.
							array6[num6] = (ushort)res.readSignedInt(16);
							array7[num6] = array6[num6] / 65535f * array3[num6] + array2[num6];
						}

						keyframeSequence.SetKeyFrame(num4, num5, ref array7);
						array6 = null;
						array7 = null;
					}
				}

				array2 = null;
				array3 = null;
			}

			CopyD4DObject(d4DObject, keyframeSequence);
			d4DObject = null;
			return keyframeSequence;
		}

		/// <summary>
		/// Reads component type, component count, encoding and a 16-bit vertex count, then the
		/// vertex data. Type 1 holds signed bytes and type 2 signed 16-bit values; any other type
		/// reads no data. With encoding 0 every vertex is stored as is. Otherwise only the first
		/// vertex is stored as is, and each later one holds per-component deltas from the previous
		/// vertex.
		/// </summary>
		private static VertexArray perseVertexArray(Resource res)
		{
			D4DObject d4DObject = new D4DObject();
			perseObject3D(d4DObject, res);
			int componentType = res.readSignedInt(8);
			int componentCount = res.readSignedInt(8);
			int encoding = res.readSignedInt(8);
			int vertexCount = res.readSignedInt(16);
			VertexArray vertexArray = new VertexArray(vertexCount, componentCount, componentType);
			CopyD4DObject(d4DObject, vertexArray);
			int num;
			if (componentType == 1)
			{
				num = 0;
				for (int i = 0; i < vertexCount; i++)
				{
					sbyte[] array = new sbyte[componentCount];
					if (encoding == 0)
					{
						num = 0;
						while (num < componentCount)
						{
							array[num] = (sbyte)res.readSignedInt(8);
							num++;
						}
					}
					else
					{
						if (i == 0)
						{
							num = 0;
							while (num < componentCount)
							{
								array[num] = (sbyte)res.readSignedInt(8);
								num++;
							}
						}
						else
						{
							// Fetches the previous vertex back from the array. This works because
							// each vertex is stored with Set before the next one is decoded.
							vertexArray.Get(i - 1, 1, ref array);
							num = 0;
							while (num < componentCount)
							{
								// The sum wraps within 8 bits: a previous 120 plus a delta of 10
								// gives 130, which becomes -126 as a signed byte.
								array[num] = (sbyte)(((array[num]) + res.readSignedInt(8)) & 0xFF);
								num++;
							}
						}
					}

					vertexArray.Set(i, 1, array);
					array = null;
				}
			}
			else if (componentType == 2)
			{
				num = 0;
				for (int j = 0; j < vertexCount; j++)
				{
					short[] array2 = new short[componentCount];
					if (encoding == 0)
					{
						num = 0;
						while (num < componentCount)
						{
							array2[num] = (short)res.readSignedInt(16);
							num++;
						}
					}
					else
					{
						if (j == 0)
						{
							num = 0;
							while (num < componentCount)
							{
								array2[num] = (short)res.readSignedInt(16);
								num++;
							}
						}
						else
						{
							vertexArray.Get(j - 1, 1, ref array2);
							num = 0;
							while (num < componentCount)
							{
								// Wraps within 16 bits the same way: 32760 plus 20 gives -32756.
								array2[num] = (short)(((array2[num]) + res.readSignedInt(16)) & 0xFFFF);
								num++;
							}
						}
					}

					vertexArray.Set(j, 1, array2);
					array2 = null;
				}
			}

			d4DObject = null;
			return vertexArray;
		}

		/// <summary>
		/// Reads a default color, the position array with its bias and scale, the normal and color
		/// arrays, then the texture coordinate sets. Normal and color arrays with fewer vertices
		/// than the positions are replaced by padded copies, and so are 3-component color arrays.
		/// Each copy is written back to its mLoadObj slot, so later references to that slot get the
		/// padded array too.
		/// </summary>
		private static VertexBuffer perseVertexBuffer(Resource res)
		{
			VertexBuffer vertexBuffer = new VertexBuffer();
			perseObject3D(vertexBuffer, res);
			uint num = 0u;
			// Packs four bytes with the first byte highest: 0x11, 0x22, 0x33, 0x44 give
			// 0x11223344.
			num = (uint)(num | ((int)((uint)res.readUnsignedInt(8) & 0xFF) << 24));
			num = (uint)(num | ((int)((uint)res.readUnsignedInt(8) & 0xFF) << 16));
			num = (uint)(num | ((int)((uint)res.readUnsignedInt(8) & 0xFF) << 8));
			num = (uint)((int)num | (res.readUnsignedInt(8) & 0xFF));
			vertexBuffer.DefaultColor = num;
			int slot = res.readUnsignedInt(32);
			VertexArray positions = (VertexArray)mLoadObj[slot];
			float[] array = new float[3];
			array[0] = readFloat(res);
			array[1] = readFloat(res);
			array[2] = readFloat(res);
			float scale = readFloat(res);
			vertexBuffer.SetPositions(positions, scale, array);
			int num2 = 0;
			// num2 stays 0 when the position reference is 0, so no normal array is padded in that
			// case.
			if (positions != null)
			{
				num2 = positions.GetVertexCount();
			}

			slot = res.readUnsignedInt(32);
			VertexArray vertexArray = (VertexArray)mLoadObj[slot];
			if (vertexArray != null)
			{
				sbyte[] array2 = new sbyte[3];
				sbyte[] array3 = new sbyte[3];
				// Existing normals are copied unchanged, and vertices past the end of the source
				// get (0, -1, 0).
				if (num2 > vertexArray.GetVertexCount())
				{
					VertexArray vertexArray2 = new VertexArray(num2, vertexArray.GetComponentCount(), vertexArray.GetComponentType());
					CopyD4DObject(vertexArray, vertexArray2);
					int vertexCount = vertexArray.GetVertexCount();
					if (vertexArray.GetComponentType() == 1)
					{
						sbyte[] array4 = array2;
						sbyte[] array5 = array2;
						sbyte[] array6 = array2;
						sbyte b = (array6[2] = 0);
						sbyte b3 = (array5[1] = b);
						array4[0] = b3;
						array2[1] = -1;
						for (int i = 0; i < num2; i++)
						{
							if (i < vertexCount)
							{
								vertexArray.Get(i, 1, ref array3);
								vertexArray2.Set(i, 1, array3);
							}
							else
							{
								vertexArray2.Set(i, 1, array2);
							}
						}
					}
					else if (vertexArray.GetComponentType() == 2)
					{
						sbyte[] array7 = array2;
						sbyte[] array8 = array2;
						sbyte[] array9 = array2;
						sbyte b5 = (array9[2] = 0);
						sbyte b7 = (array8[1] = b5);
						array7[0] = b7;
						array2[1] = -1;
						for (int j = 0; j < num2; j++)
						{
							if (j < vertexCount)
							{
								vertexArray.Get(j, 1, ref array3);
								vertexArray2.Set(j, 1, array3);
							}
							else
							{
								vertexArray2.Set(j, 1, array2);
							}
						}
					}

					vertexArray = vertexArray2;
					mLoadObj[slot] = vertexArray;
					vertexBuffer.NormalArray = vertexArray;
				}
				else
				{
					vertexBuffer.NormalArray = vertexArray;
				}
			}
			else
			{
				vertexBuffer.NormalArray = vertexArray;
			}

			slot = res.readUnsignedInt(32);
			VertexArray vertexArray3 = (VertexArray)mLoadObj[slot];
			if (vertexArray3 != null)
			{
				// Colors are widened to 4 components as well as lengthened. With no positions num2
				// is 0, so a 3-component array is replaced by one with no vertices.
				if (num2 > vertexArray3.GetVertexCount() || vertexArray3.GetComponentCount() == 3)
				{
					VertexArray vertexArray4 = new VertexArray(num2, 4, vertexArray3.GetComponentType());
					CopyD4DObject(vertexArray3, vertexArray4);
					int vertexCount2 = vertexArray3.GetVertexCount();
					if (vertexArray3.GetComponentType() == 1)
					{
						sbyte[] array10 = new sbyte[4] { -1, -1, -1, -1 };
						sbyte[] array11 = new sbyte[4] { 0, 0, 0, -1 };
						for (int k = 0; k < num2; k++)
						{
							if (k < vertexCount2)
							{
								// The buffer is reset to (0, 0, 0, -1) before each Get, and any
								// component Get does not overwrite keeps that value. A 3-component
								// vertex (10, 20, 30) becomes (10, 20, 30, -1), and missing
								// vertices get all -1.
								sbyte[] array12 = array11;
								sbyte[] array13 = array11;
								sbyte[] array14 = array11;
								sbyte b9 = (array14[2] = 0);
								sbyte b11 = (array13[1] = b9);
								array12[0] = b11;
								array11[3] = -1;
								vertexArray3.Get(k, 1, ref array11);
								vertexArray4.Set(k, 1, array11);
							}
							else
							{
								vertexArray4.Set(k, 1, array10);
							}
						}
					}
					else if (vertexArray3.GetComponentType() == 2)
					{
						short[] array15 = new short[4] { -1, -1, -1, -1 };
						sbyte[] array16 = new sbyte[4] { 0, 0, 0, -1 };
						for (int l = 0; l < num2; l++)
						{
							if (l < vertexCount2)
							{
								sbyte[] array17 = array16;
								sbyte[] array18 = array16;
								sbyte[] array19 = array16;
								sbyte b13 = (array19[2] = 0);
								sbyte b15 = (array18[1] = b13);
								array17[0] = b15;
								array16[3] = -1;
								vertexArray3.Get(l, 1, ref array16);
								vertexArray4.Set(l, 1, array16);
							}
							else
							{
								vertexArray4.Set(l, 1, array15);
							}
						}
					}

					vertexArray3 = null;
					vertexArray3 = vertexArray4;
					mLoadObj[slot] = vertexArray3;
					vertexBuffer.ColorArray = vertexArray3;
				}
				else
				{
					vertexBuffer.ColorArray = vertexArray3;
				}
			}
			else
			{
				vertexBuffer.ColorArray = vertexArray3;
			}

			int num3 = res.readUnsignedInt(32);
			// Each texture coordinate set is a 4-byte reference, three bias floats and a scale
			// float: 20 bytes.
			checkCount(res, num3, 20);
			for (int m = 0; m < num3; m++)
			{
				slot = res.readUnsignedInt(32);
				VertexArray texCoords = (VertexArray)mLoadObj[slot];
				float[] array20 = new float[3];
				array20[0] = readFloat(res);
				array20[1] = readFloat(res);
				array20[2] = readFloat(res);
				float scale2 = readFloat(res);
				vertexBuffer.SetTexCoords(m, texCoords, scale2, array20);
			}

			return vertexBuffer;
		}

		/// <summary>
		/// Reads the group part into the World, then two 32-bit values that are read and dropped.
		/// </summary>
		private static World perseWorld(Resource res)
		{
			World world = new World();
			perseGroup(world, res);
			int num = res.readSignedInt(32);
			num = res.readSignedInt(32);
			return world;
		}

		/// <summary>
		/// Takes four bytes in stream order and lets BitConverter interpret them in the machine's
		/// byte order.
		/// </summary>
		private static float readFloat(Resource res)
		{
			byte[] array = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				array[i] = (byte)res.readSignedInt(8);
			}

			return BitConverter.ToSingle(array, 0);
		}

		private static bool readBool(Resource res)
		{
			// Any nonzero byte counts as true.
			return res.readSignedInt(8) != 0;
		}

		/// <summary>
		/// Throws InvalidDataException when count is negative, or when count items of at least
		/// itemSize bytes cannot fit in the bytes after the cursor. For example, count 10 with
		/// itemSize 4 needs 40 bytes remaining. Counts are checked before arrays are allocated or
		/// loops run, and readD4D catches the exception.
		/// </summary>
		private static void checkCount(Resource res, long count, long itemSize)
		{
			if (count < 0 || count * itemSize > res.data.Length - res.byteSeek)
			{
				throw new InvalidDataException();
			}
		}
	}
}
