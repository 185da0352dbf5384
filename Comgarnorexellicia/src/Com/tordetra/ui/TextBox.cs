/*
 * Holds only input-mode constants, each zero or a single bit.
 */
namespace com.tordetra.ui {

    public class TextBox {

        public const int DISPLAY_ANY  = 0x00000000;
        public const int KANA = 0x00000001;
        public const int ALPHA    = 0x00000002;

    }
    
}

/* End of File */
