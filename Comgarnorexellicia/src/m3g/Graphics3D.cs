/*
 * Draws a scene World through the OpenGL ES 1.1 fixed-function pipeline. Render applies a
 * placement and hands off to renderWorld, which configures lights, orders submeshes by their
 * distance from mCampos and draws each one. Each submesh passes through renderNode, then
 * renderMesh or renderSkinnedMesh, then renderMeshMain, renderAppearance, renderTexture and
 * createTexture. Vertex buffers and textures are uploaded on first use, and their GL names are
 * cached on the arrays and images, where 0 means not uploaded yet. The mState object carries
 * light, texture, blending and vertex-colour bookkeeping from one step to the next. RenderStateEnd
 * then returns GL to the defaults the next frame expects.
 */
using System;
using OpenTK.Graphics.ES11;
using com.tordetra.ui.util3d;
using GL = OpenTK.Graphics.ES11.GL;
using AII = OpenTK.Graphics.ES11.All;

namespace com.garnorex.ellicia.m3g
{
	public class Graphics3D : D4DObjctBase
	{
		public Graphics3D ()
		{
		}
		
		/// <summary>
		/// Camera position shared by every instance; sortSubmesh measures squared distances from
		/// it, so callers set it before Render.
		/// </summary>
		public static Vector3D mCampos = new Vector3D();
		public static Vector3D mTarget = new Vector3D();
		/// <summary>
		/// Per-frame scratch state shared by renderWorld, renderLight, renderMeshMain,
		/// renderAppearance and RenderStateEnd; renderWorld resets its counters at the start of
		/// each world.
		/// </summary>
		private RenderState mState = new RenderState();
		/// <summary>
		/// Placement used only when Render receives a null transform.
		/// </summary>
		private Vector3D mPosition = new Vector3D();
		private Vector3D mRotation = new Vector3D();
		
		/// <summary>
		/// GL buffers of vertex and index arrays the garbage collector has finalized. The
		/// finalizer thread has no GL context, so Render deletes them on the GL thread.
		/// </summary>
		public static System.Collections.Generic.List<uint> releasedBufferIds = new System.Collections.Generic.List<uint>();
		
		/// <summary>
		/// Generates a buffer name, binds it and uploads len bytes as static data. The target is
		/// unbound again before returning. Only byte[] and ushort[] inputs get data; for other
		/// element types the name is generated but no storage is uploaded.
		/// </summary>
		private static uint MakeBufferId<Type>(AII target, Type[] data, IntPtr len)
		{
			uint buf;
			GL.GenBuffers(1, out buf);
			GL.BindBuffer(target, buf);
			if(data is byte[])
			{
				byte[] tmp = data as byte[];
				GL.BufferData<byte>(target, len, tmp, AII.StaticDraw);
			}
			else if(data is ushort[])
			{
				ushort[] tmp = data as ushort[];
				GL.BufferData<ushort>(target, len, tmp, AII.StaticDraw);
			}
			// While a buffer is bound to ArrayBuffer, later pointer calls read their last argument
			// as an offset into it, so the binding is cleared for the client-memory paths.
			GL.BindBuffer(target, 0);
			return buf;
		}
		
		
		public void setPosition(float x, float y, float z)
		{
			mPosition.set(x,y,z);
		}
		
		/// <summary>
		/// Render applies only the Y component, as a rotation in degrees about the Y axis.
		/// </summary>
		public void setRotation(float x, float y, float z)
		{
			mRotation.set(x,y,z);
		}
		
		/// <summary>
		/// Draws only World objects; any other type leaves the matrix stack untouched. The push/pop
		/// pair keeps the caller's modelview intact whether or not a transform is given. Buffers in
		/// releasedBufferIds are deleted first.
		/// </summary>
		public void Render(D4DObject obj, Transform trans)
		{
			// The list is copied to an array, deleted and cleared under one lock, so an id added
			// during the purge is neither lost nor deleted twice.
			lock (releasedBufferIds)
			{
				if (releasedBufferIds.Count > 0)
				{
					GL.DeleteBuffers(releasedBufferIds.Count, releasedBufferIds.ToArray());
					releasedBufferIds.Clear();
				}
			}
			// The purge runs before the null check, so pending deletions still happen on a frame
			// with nothing to draw.
			if(obj == null)
				return;
			
			GL.PushMatrix();
			
			// GetType here returns the engine's object-type tag from D4D_OBJTYPE, not the CLR
			// Type.
			if(obj.GetType() == D4D_OBJTYPE.TYPE_WORLD)
			{
				if(trans != null)
				{
					// A supplied transform replaces mPosition and mRotation entirely and is
					// multiplied onto the caller's current modelview.
					GL.MultMatrix(trans.ToArray());
				}
				else
				{
					GL.Translate( mPosition.getX(), mPosition.getY(), mPosition.getZ() );
					GL.Rotate( mRotation.getY(), 0, 1, 0);
				}
				renderWorld((World)obj);
			}
			
			GL.PopMatrix();
		}
		
		/// <summary>
		/// Resets material colours, lights, client arrays, culling, depth, blending and buffer
		/// bindings to fixed values. The next renderWorld and any other drawing code therefore
		/// start from a known state no matter what the last appearance set.
		/// </summary>
		private void RenderStateEnd()
		{
			float[] black = new float[]{0, 0, 0, 1};
			float[] lgrey = new float[]{0.2f, 0.2f, 0.2f, 1};
			float[] grey = new float[]{0.8f, 0.8f, 0.8f, 1};
			
			GL.Material(AII.FrontAndBack, AII.Ambient, lgrey);
			GL.Material(AII.FrontAndBack, AII.Diffuse, grey);
			GL.Material(AII.FrontAndBack, AII.Specular, black);
			GL.Material(AII.FrontAndBack, AII.Emission, black);
			GL.Disable(AII.ColorMaterial);
			// mState.texCount is the largest number of texture units any appearance used this
			// frame, so only those units need their coordinate arrays and bindings cleared.
			for ( int l=0; l < mState.texCount; l++ )
			{
				GL.ClientActiveTexture(AII.Texture0+l);
				GL.DisableClientState(AII.TextureCoordArray);
				GL.BindTexture(AII.Texture2D, 0);
			}
			// Lights 0 to 7 are switched off one by one; renderWorld enables only the ones it
			// fills.
			for(int l=0; l < 8; l++)
			{
				GL.Disable((AII)((int)AII.Light0+l));
			}
			GL.Disable(AII.Lighting);
			GL.LightModel(AII.LightModelAmbient, lgrey);
			GL.Disable(AII.ColorMaterial);
			GL.DisableClientState(AII.NormalArray);
			GL.DisableClientState(AII.ColorArray);
			GL.DisableClientState(AII.VertexArray);
			GL.Color4x(255,255,255,255);
			GL.FrontFace(AII.Ccw);
			GL.Enable(AII.CullFace);
			GL.CullFace(AII.Back);
			GL.ShadeModel(AII.Smooth);
			GL.DepthMask(true);
			GL.Enable(AII.DepthTest);
			GL.DepthFunc(AII.Less);
			GL.Disable(AII.Blend);
			GL.BlendFunc(AII.One, AII.Zero);
			GL.AlphaFunc(AII.Gequal, 0);
			GL.Disable(AII.Normalize);
			// Both bindings go back to 0 so client-memory pointers used later are not taken as
			// buffer offsets.
			GL.BindBuffer(AII.ArrayBuffer, 0);
			GL.BindBuffer(AII.ElementArrayBuffer, 0);
		}
		/// <summary>
		/// Runs the frame in a fixed order: reset the counters, set up the lights, sort, draw each
		/// submesh, then restore defaults. The lights must be configured before any geometry is
		/// drawn, because GL lights the vertices as they are submitted.
		/// </summary>
		private void renderWorld(World world)
		{
			mState.existVertexColor = false;
			mState.ambientLight = false;
			mState.lightCount = 0;
			mState.texCount = 0;
			// A value of -1 means blending is off. renderAppearance compares against this cache,
			// so the first appearance whose mode differs applies its blend setup.
			mState.blending = -1;
			mState.worldBlend = world.WorldBlend;
			
			GL.Enable(AII.Normalize);
			GL.Enable(AII.AlphaTest);
			GL.Disable(AII.Blend);
			GL.BlendFunc(AII.One, AII.Zero);
			GL.AlphaFunc(AII.Gequal, 0);
			
			mState.mRenderMode = RenderState.RenderMode.LIGHT;
			
			// Each light with nonzero intensity claims the next GL unit through mState.lightCount,
			// except the first ambient light, which goes into the global light model.
			int cnt = world.mLight.Count;
			for(int l=0; l < cnt; l++ )
			{
				renderLight(world.mLight[l]);
			}
			
			// Units from lightCount up to 7 are disabled, so lights left on by an earlier frame
			// that had more lights do not stay lit.
			for(int l=0; l < 8; l++)
			{
				if ( l < mState.lightCount )
				{
					GL.Enable((AII)((int)AII.Light0+l));
				}
				else
				{
					GL.Disable((AII)((int)AII.Light0+l));
				}
			}
			
			sortSubmesh(world);
			
			// Groups and their submeshes are visited in the order sortSubmesh left them.
			for ( int applist = 0; applist < world.mAppCount; applist++ )
			{
				for ( int submeshtag = 0; submeshtag < world.mAppList[applist].submeshCount; submeshtag++)
				{
					// renderNode multiplies the node's world transform onto the modelview, and
					// renderMesh adds a scale and bias. The push/pop pair stops these from
					// building up from one submesh to the next.
					GL.PushMatrix();
					
					renderNode(world.mAppList[applist].submesh[submeshtag].mesh, world.mAppList[applist].submesh[submeshtag].submesh);
					
					GL.PopMatrix();
				}
			}
			
			RenderStateEnd();
			
			// Walking the units from highest to lowest leaves unit 0 as both the active and the
			// client-active unit once the loop ends.
			for(int l = mState.texCount-1; l >= 0; l--)
			{
				GL.ActiveTexture(AII.Texture0+l);
				GL.ClientActiveTexture(AII.Texture0+l);
				GL.BindTexture(AII.Texture2D, 0);
			}
		}
		/// <summary>
		/// Builds an RGBA colour from the packed ARGB Color scaled by Intensity. For example, Color
		/// 0xFF804000 with Intensity 0.5 gives red 0.5*128/255≈0.251, green 0.5*64/255≈0.125, blue
		/// 0 and alpha 0.5; alpha is scaled by intensity too.
		/// </summary>
		private void renderLight(Light light)
		{
			// Returning here, before the counter is incremented, means a zero-intensity light uses
			// no GL unit.
			if ( light.Intensity == 0 )
			{
				return;
			}
			
			float[] black = new float[]{0, 0, 0, 1};
			float[] white = new float[]{1, 1, 1, 1};
			white[0] = light.Intensity * ((light.Color & 0x00ff0000) >> 16) / 255f;
			white[1] = light.Intensity * ((light.Color & 0x0000ff00) >> 8)  / 255f;
			white[2] = light.Intensity * ((light.Color & 0x000000ff) >> 0) / 255f;
			white[3] = light.Intensity * ((light.Color & 0xff000000) >> 24) / 255f;
			
			// Post-increment claims the current unit. For example, with lightCount 2 this light
			// uses Light2 and the count becomes 3.
			int glLightTag = (int)AII.Light0 + (mState.lightCount++) ;
			
			Transform transform = new Transform();
			// Elements 3, 7 and 11 of this composite matrix are read below as the light's
			// translation.
			light.GetCompositeTransform(ref transform);
			
			switch (light.Mode)
			{
			case Light.Field.AMBIENT:
				// The first ambient light sets the global ambient term and hands its unit back by
				// decrementing the count. Any further ambient light takes a real unit with only an
				// ambient colour.
				if(mState.ambientLight == false)
				{
					GL.LightModel(AII.LightModelAmbient, white);
					mState.lightCount--;
					mState.ambientLight = true;
				}
				else
				{
					GL.Light((AII)glLightTag, AII.Ambient, white);
					GL.Light((AII)glLightTag, AII.Diffuse, black);
					GL.Light((AII)glLightTag, AII.Specular, black);
					// A cutoff of 180 turns off the spot cone in GL, so the light shines in every
					// direction.
					GL.Light((AII)glLightTag, AII.SpotCutoff, 180);
				}
				break;
				
			case Light.Field.DIRECTIONAL:
				//! これはライトのベクトル!!光の差し込む方向ではない!!
				float[] dpos = { transform.get(3), transform.get(7), transform.get(11), 0};
				
				GL.Light((AII)glLightTag, AII.Position, dpos);
				GL.Light((AII)glLightTag, AII.Ambient, black);
				GL.Light((AII)glLightTag, AII.Diffuse, white);
				GL.Light((AII)glLightTag, AII.Specular, white);
				GL.Light((AII)glLightTag, AII.SpotCutoff, 180);
				
				break;
				
			case Light.Field.OMNI:
				// With w = 1, GL treats xyz as a point light at the light's translation.
				float[] opos = { transform.get(3), transform.get(7), transform.get(11), 1};
				
				GL.Light((AII)glLightTag, AII.Position, opos);
				GL.Light((AII)glLightTag, AII.Ambient, black);
				GL.Light((AII)glLightTag, AII.Diffuse, white);
				GL.Light((AII)glLightTag, AII.Specular, white);
				GL.Light((AII)glLightTag, AII.SpotCutoff, 180);
				
				break;
				
			case Light.Field.SPOT:
				float[] spos = { transform.get(3), transform.get(7), transform.get(11), 1};
				// The negated third column (elements 2, 6 and 10) is the transform's -Z axis,
				// which serves as the spot direction.
				float[] swld = { -transform.get(2), -transform.get(6), -transform.get(10), 0};
				
				GL.Light((AII)glLightTag, AII.Position, spos);
				GL.Light((AII)glLightTag, AII.Ambient, black);
				GL.Light((AII)glLightTag, AII.Diffuse, white);
				GL.Light((AII)glLightTag, AII.Specular, white);
				GL.Light((AII)glLightTag, AII.SpotDirection, swld);
				GL.Light((AII)glLightTag, AII.SpotExponent, light.SpotExponent);
				// SpotAngle goes to GL unchanged as the cutoff in degrees; GL accepts values from
				// 0 to 90, or 180.
				GL.Light((AII)glLightTag, AII.SpotCutoff,light.SpotAngle);
				
				break;
			}
			// Attenuation is written for every mode, using the unit chosen above.
			GL.Light((AII)glLightTag, AII.ConstantAttenuation, light.ConstantAttenuation );
			GL.Light((AII)glLightTag, AII.LinearAttenuation, light.LinearAttenuation );
			GL.Light((AII)glLightTag, AII.QuadraticAttenuation, light.QuadraticAttenuation );
		}
		/// <summary>
		/// Gives each submesh a distance: the largest squared distance from mCampos to any of its
		/// eight stored points. Each group's distance is the largest of its submeshes' distances.
		/// Submeshes within each group are then sorted, and then the groups themselves, using the
		/// comparers defined in World.
		/// </summary>
		private void sortSubmesh(World world)
		{
			if(world == null)
				return;
			
			int listcnt = world.mAppCount;
			for ( int applist = 0; applist < listcnt; applist++ )
			{
				var list = world.mAppList[applist];
				// Any real squared distance is at least 0 and so replaces -10000. A group with no
				// submeshes keeps -10000.
				list.subdist = -10000f;
				for ( int submeshtag = 0; submeshtag < world.mAppList[applist].submeshCount; submeshtag++)
				{
					D4D_Mesh mesh = world.mAppList[applist].submesh[submeshtag].mesh;
					int submeshindex = world.mAppList[applist].submesh[submeshtag].submesh;
					
					World.SubmeshInfo info = world.mAppList[applist].submesh[submeshtag];
					info.subdist = -10000f;
					
					for ( int vc = 0; vc < 8; vc++ )
					{
						float dx = info.point[vc,0 ] - mCampos.getX();
						float dy = info.point[vc,1 ] - mCampos.getY();
						float dz = info.point[vc,2 ] - mCampos.getZ();
						Vector3D campos = mTarget - mCampos;
						
						// The square root is never taken; ordering by squared distance gives the
						// same result. For example, point (3,4,0) with the camera at the origin
						// gives 25.
						float d1 = dx*dx + dy*dy + dz*dz;
						
						info.subdist = info.subdist < d1 ? d1 : info.subdist;
					}
					
					world.mAppList[applist].subdist = world.mAppList[applist].subdist < info.subdist ? info.subdist : world.mAppList[applist].subdist;
				}
				world.mAppList[applist].submesh.Sort(0, world.mAppList[applist].submesh.Count, new World.SubmeshCompare() );
			}
			world.mAppList.Sort(0, world.mAppList.Count, new World.AppCompare() );
		}
		/// <summary>
		/// Multiplies the node's world transform onto the modelview pushed by renderWorld, then
		/// dispatches on the type tag. Morphing meshes take the plain mesh path. Any other type
		/// draws nothing, and its transform is undone by the caller's pop.
		/// </summary>
		private void renderNode(Node node, int submesh)
		{
			Transform trans = new Transform();
			trans.setIdentity();
			node.GetWorldTransform(ref trans);
			
			GL.MultMatrix(trans.ToArray());
			
			switch (node.GetType())
			{
			case D4D_OBJTYPE.TYPE_MESH:
				renderMesh((D4D_Mesh)node, submesh);
				break;
				
			case D4D_OBJTYPE.TYPE_MORPHINGMESH:
				renderMesh((D4D_Mesh)node, submesh);
				break;
				
			case D4D_OBJTYPE.TYPE_SKINNEDMESH:
				renderSkinnedMesh((SkinnedMesh)node, submesh);
				break;
			}
		}
		/// <summary>
		/// Wraps the skinned mesh's buffers in a temporary D4D_Mesh. When mUpdate is set, it skins
		/// the positions on the CPU into mSkinnedVertex, then draws them from client memory through
		/// renderMeshMain. Unlike renderMesh, it applies no position scale or bias.
		/// </summary>
		private void renderSkinnedMesh(SkinnedMesh smesh, int submesh)
		{
			if (smesh == null)
				return;
			
			var mesh = new D4D_Mesh(
				smesh.GetVertexBuffer(),
				smesh.GetSubmeshCount(),
				smesh.GetIndexBuffer(),
				smesh.GetAppearance()
			);
			
			if (mesh.GetVertexBuffer() == null)
				return;
			
			VertexArray pos;
			float[] pscale = new float[4];
			pos = mesh.GetVertexBuffer().GetPosition(ref pscale);
			
			float[] buf = smesh.mSkinnedVertex;
			float[] vert = smesh.mBaseVertex;
			if(smesh.mUpdate)
			{
				// Each skinned vertex is the weighted sum of the base vertex moved by each
				// influencing bone. For example, base (1,0,0) with weight 0.5 on an identity bone
				// and 0.5 on a bone translating x by 2 gives 0.5*(1,0,0)+0.5*(3,0,0)=(2,0,0).
				for(int cnt=0; cnt < pos.GetVertexCount(); cnt++)
				{
					int tmp = cnt*3;
					buf[tmp] = 0;
					buf[tmp+1] = 0;
					buf[tmp+2] = 0;
					// A vertex with no bone index list keeps its base position.
					if( smesh.mMatrixIndex[cnt] == null )
					{
						buf[tmp] = vert[tmp];
						buf[tmp+1] = vert[tmp+1];
						buf[tmp+2] = vert[tmp+2];
					}
					else
					{
						for( int idx = 0; idx < smesh.mMatrixIndexCount; idx++ )
						{
							int boneindex = smesh.mMatrixIndex[cnt][idx];
							Vector3D v = new Vector3D(vert[tmp],vert[tmp+1],vert[tmp+2]);
							Transform bone = new Transform();
							bone = smesh.mMatrixPalette[boneindex].mat;
							bone.transPosition(v,v);
							buf[tmp] += v.getX() * smesh.mWeights[cnt][idx];
							buf[tmp+1] += v.getY() * smesh.mWeights[cnt][idx];
							buf[tmp+2] += v.getZ() * smesh.mWeights[cnt][idx];
						}
					}
				}
				// Clearing the flag means the next frames reuse buf until the owner sets mUpdate
				// again.
				smesh.mUpdate = false;
			}
			// The buffer is unbound so that buf is read as client memory rather than as an offset.
			GL.BindBuffer(AII.ArrayBuffer, 0);
			GL.VertexPointer<float>(3, AII.Float, 0, buf);
			GL.EnableClientState(AII.VertexArray);
			
			renderMeshMain(mesh, submesh);
		}
		/// <summary>
		/// On first use, uploads the position, colour, normal and up to 16 texture-coordinate
		/// arrays into GL buffers. The GL names are cached on the arrays, so later frames skip the
		/// upload. It then applies the position scale and bias and binds the position pointer
		/// before renderMeshMain.
		/// </summary>
		private void renderMesh(D4D_Mesh mesh, int submesh)
		{
			if (mesh == null)
				return;
			
			if (mesh.GetVertexBuffer() == null)
				return;
			
			float[] px = new float[4];
			float[,] ncolscale = new float[4,4];
			if( mesh.GetVertexBuffer().GetPosition(ref px ) != null && mesh.GetVertexBuffer().GetPosition(ref px).mBufferId == 0)
			{
				mesh.GetVertexBuffer().GetPosition(ref px).mBufferId = MakeBufferId<byte>(AII.ArrayBuffer, mesh.GetVertexBuffer().GetPosition(ref px).GetVertices(), new IntPtr(mesh.GetVertexBuffer().GetPosition(ref px).GetVertices().Length));
			}
			if( mesh.GetVertexBuffer().ColorArray != null && mesh.GetVertexBuffer().ColorArray.mBufferId == 0)
			{
				mesh.GetVertexBuffer().ColorArray.mBufferId = MakeBufferId<byte>(
					AII.ArrayBuffer,
					mesh.GetVertexBuffer().ColorArray.GetVertices(),
					new IntPtr(mesh.GetVertexBuffer().ColorArray.GetVertices().Length)
				);
			}
			if( mesh.GetVertexBuffer().NormalArray != null && mesh.GetVertexBuffer().NormalArray.mBufferId == 0)
			{
				mesh.GetVertexBuffer().NormalArray.mBufferId = MakeBufferId<byte>(
					AII.ArrayBuffer,
					mesh.GetVertexBuffer().NormalArray.GetVertices(),
					new IntPtr(mesh.GetVertexBuffer().NormalArray.GetVertices().Length)
				);
			}
			// This loop checks all 16 slots and does not stop at the first empty one.
			for(int n = 0; n < 16; n++)
			{
				if(mesh.GetVertexBuffer().GetTexCoords(n) != null && mesh.GetVertexBuffer().GetTexCoords(n).mBufferId == 0)
				{
					mesh.GetVertexBuffer().GetTexCoords(n).mBufferId = MakeBufferId<byte>(
						AII.ArrayBuffer,
						mesh.GetVertexBuffer().GetTexCoords(n).GetVertices(),
						new IntPtr(mesh.GetVertexBuffer().GetTexCoords(n).GetVertices().Length)
					);
				}
			}
			
			VertexArray pos;
			float[] pscale = new float[4];
			
			pos = mesh.GetVertexBuffer().GetPosition(ref pscale);
			
			// GL post-multiplies, so a stored vertex v becomes bias + scale*v. For example, with
			// scale 0.01 and bias (1,2,3), stored vertex (100,0,0) becomes (2,2,3).
			GL.Translate( pscale[1], pscale[2], pscale[3]);
			GL.Scale(pscale[0], pscale[0], pscale[0]);
			
			if(pos.mBufferId != 0)
			{
				GL.BindBuffer(AII.ArrayBuffer, pos.mBufferId);
				// Component type 1 selects bytes; any other value selects shorts.
				GL.VertexPointer(3, pos.GetComponentType() == 1? AII.Byte : AII.Short, 0, new IntPtr(0));
			}
			else
			{
				GL.BindBuffer(AII.ArrayBuffer, 0);
				GL.VertexPointer<byte>(3, pos.GetComponentType() == 1? AII.Byte : AII.Short, 0, pos.GetVertices());
			}
			GL.EnableClientState(AII.VertexArray);
			
			renderMeshMain(mesh, submesh);
		}
		private void renderMeshMain(D4D_Mesh mesh, int submesh)
		{
			// DefaultColor is packed ARGB. For example, 0xFF336699 unpacks to r 0.2, g 0.4, b 0.6,
			// a 1.0; renderAppearance uses it when there is no material and no vertex colour.
			int col = (int)mesh.GetVertexBuffer().DefaultColor;
			mState.defColor[0] = ((col & 0x00ff0000) >> 16)/255f;
			mState.defColor[1] = ((col & 0x0000ff00) >> 8)/255f;
			mState.defColor[2] = ((col & 0x000000ff) >> 0)/255f;
			mState.defColor[3] = ((col & 0xff000000) >> 24)/255f;
			
			VertexArray array;
			
			if ( (array = mesh.GetVertexBuffer().NormalArray ) != null )
			{
				int count = array.GetComponentCount();
				GL.EnableClientState(AII.NormalArray);
				if(array.mBufferId != 0)
				{
					GL.BindBuffer(AII.ArrayBuffer, array.mBufferId);
					GL.NormalPointer(array.GetComponentType() == 1? AII.Byte : AII.Short, 0, new IntPtr(0));
				}
				else
				{
					GL.BindBuffer(AII.ArrayBuffer, 0);
					GL.NormalPointer<byte>(array.GetComponentType() == 1? AII.Byte : AII.Short, 0, array.GetVertices());
				}
			}
			else
			{
				GL.DisableClientState(AII.NormalArray);
			}
			
			// The colour pointer is set up here, but the array stays disabled. renderAppearance
			// enables it using existVertexColor, so it must run after this setup.
			array = mesh.GetVertexBuffer().ColorArray;
			if ( array != null )
			{
				int count = array.GetComponentCount();
				if(array.mBufferId != 0)
				{
					GL.BindBuffer(AII.ArrayBuffer, array.mBufferId);
					GL.ColorPointer(count, array.GetComponentType() == 1? AII.UnsignedByte : AII.UnsignedShort, 0, new IntPtr(0) );
				}
				else
				{
					GL.BindBuffer(AII.ArrayBuffer, 0);
					GL.ColorPointer<byte>(count, array.GetComponentType() == 1? AII.UnsignedByte : AII.UnsignedShort, 0, array.GetVertices() );
				}
				mState.existVertexColor = true;
			}
			else
			{
				mState.existVertexColor = false;
			}
			GL.DisableClientState(AII.ColorArray);
			
			int activeCount = 0;
			for ( int texcount =0; texcount < 16; texcount++ )
			{
				// Stops at the first unit without coordinates. Each call also fills mState.texSB
				// with that unit's scale and bias, which renderAppearance reads for the texture
				// matrix.
				array = mesh.GetVertexBuffer().GetTexCoords(texcount, ref mState.texSB);
				
				if ( array == null )
					break;
				
				activeCount++;
				GL.ActiveTexture(AII.Texture0+texcount);
				GL.ClientActiveTexture(AII.Texture0+texcount);
				// Texturing is switched on only while the pointer is set and off again afterwards;
				// renderAppearance re-enables it just for units that have a texture.
				GL.Enable(AII.Texture2D);
				if(array.mBufferId != 0)
				{
					GL.BindBuffer(AII.ArrayBuffer, array.mBufferId);
					GL.TexCoordPointer(array.GetComponentCount(), array.GetComponentType() == 1? AII.Byte : AII.Short, 0, new IntPtr(0));
				}
				else
				{
					GL.BindBuffer(AII.ArrayBuffer, 0);
					GL.TexCoordPointer<byte>(array.GetComponentCount(), array.GetComponentType() == 1? AII.Byte : AII.Short, 0, array.GetVertices());
				}
				GL.EnableClientState(AII.TextureCoordArray);
				GL.Disable(AII.Texture2D);
			}
			
			renderAppearance( mesh.GetAppearance(submesh) );
			
			// The indices are drawn as a plain triangle list of unsigned shorts.
			TriangleStripArray strip = (TriangleStripArray)mesh.GetIndexBuffer(submesh);
			if(strip.mBufferId != 0)
			{
				GL.BindBuffer(AII.ElementArrayBuffer, strip.mBufferId);
				int count = strip.GetIndexCount();
				// The buffered path draws nothing when the count is below 1.
				if(count >= 1)
				{
					GL.DrawElements(AII.Triangles, count, AII.UnsignedShort, new IntPtr(0));
				}
			}
			else
			{
				GL.BindBuffer(AII.ElementArrayBuffer, 0);
				// Without a GL buffer, the indices are copied into a fresh array on every draw.
				ushort[] indices = new ushort[strip.GetIndexCount()];
				strip.GetIndices(ref indices);
				GL.DrawElements<ushort>(AII.Triangles, strip.GetIndexCount(), AII.UnsignedShort, indices);
			}
			
			// Only the units enabled above are switched off here; RenderStateEnd clears the normal
			// array later.
			for ( int texcount =0; texcount < activeCount; texcount++ )
			{
				GL.ActiveTexture(AII.Texture0+texcount);
				GL.ClientActiveTexture(AII.Texture0+texcount);
				GL.Disable(AII.Texture2D);
				GL.DisableClientState(AII.TextureCoordArray);
			}
			GL.DisableClientState(AII.VertexArray);
		}
		/// <summary>
		/// Applies material, culling, shading, blending, depth and texture state for one submesh.
		/// With no material, lighting is off and the colour comes from vertex colours if the mesh
		/// has them, otherwise from mState.defColor. Blending is only reissued when the mode
		/// differs from mState.blending.
		/// </summary>
		private void renderAppearance( Appearance appearance )
		{
			if ( appearance.material == null )
			{
				GL.Disable( AII.ColorMaterial );
				GL.Disable(AII.Lighting);
				if(mState.existVertexColor)
				{
					GL.EnableClientState(AII.ColorArray);
				}
				else
				{
					GL.DisableClientState(AII.ColorArray);
					GL.Color4(mState.defColor[0], mState.defColor[1], mState.defColor[2], mState.defColor[3] );
				}
			}
			else
			{
				GL.Enable(AII.Lighting);
				// Ambient, specular and emissive take RGB from packed ARGB with alpha forced to 1;
				// only diffuse keeps its own alpha.
				float[] tamb = new float[]{((appearance.material.mAmbient & 0x00ff0000) >> 16)/255f,	((appearance.material.mAmbient & 0x0000ff00) >> 8)/255f,	((appearance.material.mAmbient & 0x000000ff) >> 0)/255f,	1f };
				float[] tdif = new float[]{((appearance.material.mDiffuse & 0x00ff0000) >> 16)/255f,	((appearance.material.mDiffuse & 0x0000ff00) >> 8)/255f,	((appearance.material.mDiffuse & 0x000000ff) >> 0)/255f,	((appearance.material.mDiffuse & 0xff000000) >> 24)/255f };
				float[] tspc = new float[]{((appearance.material.mSpecular & 0x00ff0000) >> 16)/255f,	((appearance.material.mSpecular & 0x0000ff00) >> 8)/255f,	((appearance.material.mSpecular & 0x000000ff) >> 0)/255f,	1f };
				float[] temm = new float[]{((appearance.material.mEmissive & 0x00ff0000) >> 16)/255f,	((appearance.material.mEmissive & 0x0000ff00) >> 8)/255f,	((appearance.material.mEmissive & 0x000000ff) >> 0)/255f,	1f };
				
				if( appearance.material.VertexColorTracking == false)
				{
					GL.Disable(AII.ColorMaterial);
					GL.DisableClientState(AII.ColorArray);
					GL.Material(AII.FrontAndBack, AII.Ambient, tamb);
					GL.Material(AII.FrontAndBack, AII.Diffuse, tdif);
				}
				else
				{
					// With tracking on, ambient falls back to 0.2 grey. In GL ES, ColorMaterial
					// makes the vertex colours drive the ambient and diffuse terms, so it is
					// enabled only when the mesh actually has colours.
					tamb[0]=0.2f;
					tamb[1]=0.2f;
					tamb[2]=0.2f;
					tamb[3]=1.0f;
					GL.Material(AII.FrontAndBack, AII.Ambient, tamb);
					if(mState.existVertexColor)
					{
						GL.Enable(AII.ColorMaterial);
						GL.EnableClientState(AII.ColorArray);
					}
				}
				GL.Material(AII.FrontAndBack, AII.Specular, tspc);
				GL.Material(AII.FrontAndBack, AII.Emission, temm);
				GL.Material(AII.FrontAndBack, AII.Shininess, appearance.material.Shininess);
			}
			
			
			switch (appearance.polygonMode.Winding)
			{
			case PolygonMode.Field.WINDING_CCW:
				GL.FrontFace(AII.Ccw);
				break;
				
			case PolygonMode.Field.WINDING_CW:
				GL.FrontFace(AII.Cw);
				break;
			}
			
			switch (appearance.polygonMode.Culling)
			{
			case PolygonMode.Field.CULL_BACK:
				GL.Enable(AII.CullFace);
				GL.CullFace(AII.Back);
				break;
				
			case PolygonMode.Field.CULL_FRONT:
				GL.Enable(AII.CullFace);
				GL.CullFace(AII.Front);
				break;
				
			case PolygonMode.Field.CULL_NONE:
				GL.Disable(AII.CullFace);
				break;
			}
			
			switch (appearance.polygonMode.Shading)
			{
			case PolygonMode.Field.SHARE_FLAT:
				GL.ShadeModel(AII.Flat);
				break;
				
			case PolygonMode.Field.SHADE_SMOOTH:
				GL.ShadeModel(AII.Smooth);
				break;
			}
			
			GL.LightModelx(AII.LightModelTwoSide, appearance.polygonMode.TwoSidedLighting? 1 : 0);
			
			bool alpharenew = false;
			
			// A positive world blend overrides every appearance's own mode. For example, two
			// submeshes in a row with ALPHA_ALPHA issue the GL blend calls only once.
			if ( (int)mState.worldBlend > 0 )
			{
				if( mState.blending != (int)mState.worldBlend )
				{
					mState.blending = (int)mState.worldBlend;
					alpharenew = true;
				}
			}
			else if( mState.blending != (int)appearance.composingMode.BlendingMode )
			{
				mState.blending = (int)appearance.composingMode.BlendingMode;
				alpharenew = true;
			}
			
			if( alpharenew )
			{
				if( mState.blending == -1 )
				{
					GL.Disable(AII.Blend);
				}
				else
				{
					switch ((CompositingMode.Field)mState.blending)
					{
					case CompositingMode.Field.ALPHA_ADD:
						GL.Enable(AII.Blend);
						GL.BlendFunc(AII.SrcAlpha, AII.One);
						break;
						
					case CompositingMode.Field.ALPHA_ALPHA:
						GL.Enable(AII.Blend);
						GL.BlendFunc(AII.SrcAlpha, AII.OneMinusSrcAlpha);
						break;
						
					case CompositingMode.Field.ALPHA_ALPHA_ADD:
						GL.Enable(AII.Blend);
						GL.BlendFunc(AII.DstColor, AII.SrcColor);
						break;
						
					case CompositingMode.Field.ALPHA_MODULATE:
						GL.Enable(AII.Blend);
						GL.BlendFunc(AII.DstColor, AII.Zero);
						break;
						
					case CompositingMode.Field.ALPHA_REPLACE:
						// REPLACE turns blending off rather than using a blend function.
						GL.Disable(AII.Blend);
						GL.BlendFunc(AII.One, AII.Zero);
						break;
					}
				}
			}
			bool alphaWrite = appearance.composingMode.AlphaWrite;
			bool colorWrite = appearance.composingMode.ColorWrite;
			GL.ColorMask(colorWrite, colorWrite, colorWrite, alphaWrite);
			
			bool zwrite = appearance.composingMode.DepthWrite;
			if (zwrite == true)
			{
				GL.DepthMask(true);
			}
			else
			{
				GL.DepthMask(false);
			}
			
			bool ztest = appearance.composingMode.DepthTest;
			if (ztest == true)
			{
				GL.Enable(AII.DepthTest);
				// Depth testing here uses Lequal, while RenderStateEnd restores Less.
				GL.DepthFunc(AII.Lequal);
			}
			else
			{
				GL.Disable(AII.DepthTest);
				GL.DepthFunc(AII.Always);
			}
			// Only a positive factor or unit count enables the offset; when both are zero or
			// negative, it stays off.
			if (appearance.composingMode.DepthOffsetFactor > 0 || appearance.composingMode.DepthOffsetUnits > 0)
			{
				GL.Enable(AII.PolygonOffsetFill);
				GL.PolygonOffset(appearance.composingMode.DepthOffsetFactor, appearance.composingMode.DepthOffsetUnits);
			}
			else
			{
				GL.Disable(AII.PolygonOffsetFill);
			}
			
			// Texture slots are used in order up to the first empty one. texCount is raised to
			// that index, so RenderStateEnd knows how many units to reset.
			int texcnt = 0;
			for (int tex = 0; tex < 16; tex++)
			{
				if (appearance.mTexture[tex] == null)
				{
					mState.texCount = mState.texCount<tex?tex:mState.texCount;
					break;
				}
				else
				{
					texcnt = tex + 1;
				}
				
				GL.ActiveTexture(AII.Texture0+tex);
				GL.ClientActiveTexture(AII.Texture0+tex);
				GL.Enable(AII.Texture2D);
				
				renderTexture(appearance.mTexture[tex]);
				
				// The texture matrix becomes the texture's composite transform times the unit's
				// bias and scale. For example, with scale 0.5 and bias 0.25, s = 1 becomes 0.75
				// before the composite transform is applied.
				GL.MatrixMode(AII.Texture);
				GL.LoadIdentity();
				
				Transform transform = new Transform();
				appearance.mTexture[tex].GetCompositeTransform(ref transform);

				GL.MultMatrix(transform.ToArray()); 
				
				GL.Translate(mState.texSB[tex,1], mState.texSB[tex,2], mState.texSB[tex,3]);
				GL.Scale(mState.texSB[tex,0], mState.texSB[tex,0], mState.texSB[tex,0]);
				
				// Switching back to Modelview keeps later matrix calls acting on geometry.
				GL.MatrixMode(AII.Modelview);
			}
			// With textures and a zero threshold, Greater discards texels whose alpha is exactly
			// 0; otherwise Gequal keeps every fragment at or above the threshold.
			if(texcnt > 0 && appearance.composingMode.AlphaThreshold == 0)
			{
				GL.AlphaFunc(AII.Greater, appearance.composingMode.AlphaThreshold);
			}
			else
			{
				GL.AlphaFunc(AII.Gequal, appearance.composingMode.AlphaThreshold);
			}
		}
		/// <summary>
		/// On first use, uploads the image and sets the wrap and filter parameters once on the new
		/// texture; later calls only bind it. The environment mode is set on every call because it
		/// belongs to the texture unit made active by renderAppearance, not to the texture.
		/// </summary>
		private void renderTexture(Texture2D tex)
		{
			if(tex == null)
				return;
			
			if(tex.image == null)
				return;
				
			if(tex.image.GetTexID() == 0)
			{
				createTexture(tex.image);
				
				if(tex.image.mTexID == 0)
					return;
				
				GL.BindTexture(AII.Texture2D, tex.image.mTexID);
				
				switch ( tex.WrappingS )
				{
				case Texture2D.Field.WRAP_CLAMP:
					GL.TexParameter(AII.Texture2D, AII.TextureWrapS, (int)AII.ClampToEdge);
					break;
				case Texture2D.Field.WRAP_REPEAT:
					GL.TexParameter(AII.Texture2D, AII.TextureWrapS, (int)AII.Repeat);
					break;
				}
				switch ( tex.WrappingT )
				{
				case Texture2D.Field.WRAP_CLAMP:
					GL.TexParameter(AII.Texture2D, AII.TextureWrapT, (int)AII.ClampToEdge);
					break;
				case Texture2D.Field.WRAP_REPEAT:
					GL.TexParameter(AII.Texture2D, AII.TextureWrapT, (int)AII.Repeat);
					break;
				}
				switch ( tex.ImageFilter )
				{
				case Texture2D.Field.FILTER_LINEAR:
					GL.TexParameter(AII.Texture2D, AII.TextureMagFilter, (int)AII.Linear);
					break;
				case Texture2D.Field.FILTER_NEAREST:
					GL.TexParameter(AII.Texture2D, AII.TextureMagFilter, (int)AII.Nearest);
					break;
				}
				// Every LevelFilter branch picks the min filter from ImageFilter alone, so mipmap
				// filtering is never requested.
				switch ( tex.LevelFilter )
				{
				//MIN filter
				case Texture2D.Field.FILTER_BASE_LEVEL:
					switch ( tex.ImageFilter )
					{
					case Texture2D.Field.FILTER_LINEAR:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Linear);
						break;
					case Texture2D.Field.FILTER_NEAREST:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Nearest);
						break;
					}
					break;
				case Texture2D.Field.FILTER_NEAREST:
					switch ( tex.ImageFilter )
					{
					case Texture2D.Field.FILTER_LINEAR:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Linear);
						break;
					case Texture2D.Field.FILTER_NEAREST:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Nearest);
						break;
					}
					break;
				case Texture2D.Field.FILTER_LINEAR:
					switch ( tex.ImageFilter )
					{
					case Texture2D.Field.FILTER_LINEAR:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Linear);
						break;
					case Texture2D.Field.FILTER_NEAREST:
						GL.TexParameter(AII.Texture2D, AII.TextureMinFilter, (int)AII.Nearest);
						break;
					}
					break;
				}
			}
			else
			{
				GL.BindTexture(AII.Texture2D, tex.image.GetTexID());
			}
			
			switch (tex.BlendingMode)
			{
			case Texture2D.Field.FUNC_ADD:
				GL.TexEnv(AII.TextureEnv, AII.TextureEnvMode, (int)AII.Add);
				break;
			case Texture2D.Field.FUNC_BLEND:
				GL.TexEnv(AII.TextureEnv, AII.TextureEnvMode, (int)AII.Blend);
				break;
			case Texture2D.Field.FUNC_DECAL:
				GL.TexEnv(AII.TextureEnv, AII.TextureEnvMode, (int)AII.Decal);
				break;
			case Texture2D.Field.FUNC_MODULATE:
				GL.TexEnv(AII.TextureEnv, AII.TextureEnvMode, (int)AII.Modulate);
				break;
			case Texture2D.Field.FUNC_REPLACE:
				GL.TexEnv(AII.TextureEnv, AII.TextureEnvMode, (int)AII.Replace);
				break;
			}
		}
		/// <summary>
		/// Generates a name only when the image has none, then uploads mImage with the same
		/// internal and external format, as GL ES 1.1 requires. The CPU pixels and palette are
		/// dropped afterwards, so the image cannot be uploaded again from this object. The texture
		/// is unbound at the end, and renderTexture binds it again itself.
		/// </summary>
		private void createTexture(Image2D image)
		{
			if(image == null)
				return;
			
			bool change_tex = false;
			if (image.GetTexID() == 0)
			{
				GL.GenTextures(1, out image.mTexID);
				change_tex = true;
			}
			GL.BindTexture(AII.Texture2D, image.mTexID);
			if (change_tex == true)
			{
				int svFormat = 0;
				
				switch(image.mFormat)
				{
					case Image2D.Field.ALPHA:
						svFormat = (int)AII.Alpha;
						// Unpack alignment matches bytes per pixel: 1 for alpha or luminance, 2
						// for luminance-alpha, 4 for RGBA, and 1 for 3-byte RGB, so GL expects no
						// row padding.
						GL.PixelStore(AII.UnpackAlignment, 1);
						break;
					case Image2D.Field.LUMINANCE:
						svFormat = (int)AII.Luminance;
						GL.PixelStore(AII.UnpackAlignment, 1);
						break;
					case Image2D.Field.LUMINANCE_ALPHA:
						svFormat = (int)AII.LuminanceAlpha;
						GL.PixelStore(AII.UnpackAlignment, 2);
						break;
					case Image2D.Field.RGB:
						svFormat = (int)AII.Rgb;
						GL.PixelStore(AII.UnpackAlignment, 1);
						break;
					case Image2D.Field.RGBA:
						svFormat = (int)AII.Rgba;
						GL.PixelStore(AII.UnpackAlignment, 4);
						break;
				}
				
				GL.TexImage2D<byte>(AII.Texture2D, 0, svFormat, image.GetWidth(), image.GetHeight(), 0, (AII)svFormat, AII.UnsignedByte, image.mImage);
				image.mImage = null;
				image.mPalette = null;
			}
			GL.BindTexture(AII.Texture2D, 0);
		}
	}
}
