namespace com.tordetra.fs {

    /// <summary>
    /// An attribute given to a file when it is created.
    /// </summary>
    public class FileAttribute {
    }
}

/* End of File */
