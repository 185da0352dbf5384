/*
 * Holds a command string paired with its description, both set once by the constructor.
 */
namespace com.garnorex.ellicia.macro {
    public class FieldCommand
    {
        public string command;
        public string description;

        public FieldCommand (string com, string desc)
        {
            command = com;
            description = desc;
        }
    }
}
