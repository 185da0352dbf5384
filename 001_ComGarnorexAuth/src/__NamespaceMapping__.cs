using System;

/// <summary>
/// The name spells the parameters: P pointer, L reference, Z bool, and a trailing return.
/// </summary>
internal delegate IntPtr _JniMarshal_PPLLLLZZ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, bool p4, bool p5);
internal delegate IntPtr _JniMarshal_PPLLZZ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, bool p2, bool p3);
