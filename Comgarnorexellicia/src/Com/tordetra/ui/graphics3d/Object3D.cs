/*
 * Creates 3D objects from raw bytes, choosing the type from the first two bytes. Four signatures
 * select Texture, ActionTable, Figure or Group; anything else gives a plain Object3D whose Render
 * does nothing.
 */
using java.io;

namespace com.tordetra.ui.graphics3d {
	public class Object3D {
		
		public static Object3D createInstance(InputStream input) {
			byte[] data = input.readBytes();
			return createInstance(data);
		}
		
         public static Object3D createInstance(sbyte[] data) {
             return createInstance((byte[])(object)data);
         }
		
         public static Object3D createInstance(byte[] data)
         {
             // An empty array throws IndexOutOfRangeException; a one-byte array throws only if
             // that byte starts a signature.
             if (data[0] == 'B' && data[1] == 'M'){
                 return new com.tordetra.ui.graphics3d.Texture(data, true, true, false);
             } else if (data[0] == 'M' && data[1] == 'T'){
                 return new com.tordetra.ui.graphics3d.ActionTable(data);
             } else if (data[0] == 'M' && data[1] == 'B'){
                 return new Figure(data);
             } else if (data[0] == 'D' && data[1] == '4'){
                 return new Group(data);
             } else {
                 return new Object3D();
             }
         }
		
		public virtual void Render(com.tordetra.ui.util3d.Transform t){}

	}
}

/*-- End of File --*/
