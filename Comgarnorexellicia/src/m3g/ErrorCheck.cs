/*
 * Drains pending OpenGL ES error flags, logging each one with the caller's label and the poll
 * index at which it was read.
 */
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia.m3g
{
  public static class ErrorCheck
  {
    private static All error;

    public static bool Check()
    {
      error = 0;
      error = (All) GL.GetError();
      return (uint) error != 0U;
    }

    public static void Trace(string str)
    {
      // Each GetError call returns and clears one flag, so polling repeatedly reports errors
      // queued by several earlier calls, up to 99 of them.
      for (int index = 0; index < 99; ++index)
      {
        if (Check())
          Tools.trace("GL ERROR " + str + " " + error.ToString() + " " + index.ToString());
      }
    }
  }
}
