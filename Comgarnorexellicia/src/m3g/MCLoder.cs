/*
 * Parses a binary model container into a Figure. It checks a two-byte "D4" magic and a zero byte,
 * skips the header fields, then walks length-and-type sections. Each section's payload becomes a
 * texture, the model data or the action table. The container is rejected with null only on a bad
 * magic or a nonzero check byte. Sections of any other type are skipped.
 */
using System;
using System.Text;
using System.Collections.Generic;
using com.garnorex.ellicia;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.mascot;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.m3g
{
  public class MCLoder : D4DObjctBase
  {
    private Figure figure;
    public List<Texture> list;

    public MCLoder()
    {
      this.list = new List<Texture>();
    }

    public static Figure read(Resource res)
    {
      byte[] numArray = new byte[2];
      for (int index = 0; index < 2; ++index)
        numArray[index] = (byte) res.readSignedInt(8);
      string @string = Encoding.ASCII.GetString(numArray);
      if (@string != "D4")
        return null;
      // Skips one byte between the magic and the check byte; the check byte must be zero.
      ++res.byteSeek;
      if (res.readSignedInt(8) != 0)
        return null;
      res.readSignedInt(32);
      res.byteSeek += 4;
      // A count of 16-bit header values follows, and they are read only to advance the cursor.
      int num1 = res.readSignedInt(16);
      for (int index = 0; index < num1; ++index)
        res.readSignedInt(16);
      int num2 = res.readUnsignedInt(16);
      int type1 = res.readUnsignedInt(16);
      // Header count of 16-bit values in the first section; zero is treated as 2.
      int num3 = res.readSignedInt(8);
      if (num3 == 0)
        num3 = 2;
      ++res.byteSeek;
      res.byteSeek += num3 * 2;
      // The first section's length covers the bytes read after its type field: one count byte, one
      // skipped byte and num3 * 2 bytes. For example, num2 = 20 and num3 = 2 leave 20 - 6 = 14
      // payload bytes.
      int length = num2 - (2 + num3 * 2);
      Mbac mbac = new Mbac();
      ActionTable actionTable = new ActionTable();
      List<Texture> textureList = new List<Texture>();
      do
      {
        byte[] _in = new byte[length];
        Array.Copy(res.data, res.byteSeek, _in, 0, length);
        // Every texture section is kept in file order, but only the last model section and the
        // last action-table section survive.
        switch (type1)
        {
          case 64768:
            textureList.Add(new Texture(_in, true, true, false));
            break;
          case 65024:
            mbac = Mbac.create((object) _in as sbyte[]);
            break;
          case 65280:
            actionTable = new ActionTable(_in);
            break;
        }
        res.byteSeek += length;
        // Stops when fewer than 4 bytes remain for the next length and type pair; the loop
        // condition also stops if a payload would run past the data.
        if (res.byteSeek + 4 > res.data.Length)
          break;
        length = res.readUnsignedInt(16);
        type1 = res.readUnsignedInt(16);
      }
      while (res.byteSeek + length <= res.data.Length && length >= 0);
      // If no model section was found, the figure is built from the default Mbac created above,
      // and the action table is set at index 0.
      Figure figure = new Figure();
      figure.setMObject(MObj.create(ref mbac));
      Texture[] textures = new Texture[textureList.Count];
      for (int index = 0; index < textureList.Count; ++index)
        textures[index] = textureList[index];
      figure.setTextures(textures);
      figure.setAction(actionTable, 0);
      return figure;
    }
  }
}
