
/*
 * Base type for script commands. Each command keeps its owning Script and the tag byte it was
 * built from, reads its own operands, and runs through execute. The static read turns the next tag
 * byte into the matching subclass and has it read its operands straight away, so the stream is
 * consumed one command at a time.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
    public abstract class ScriptCommand
    {
        /// <summary>
        /// Tag byte values the static read switches on; systemCommand keeps the tag, so one set
        /// command can tell int from float.
        /// </summary>
        public const int SET_INT = 1;

        public const int SET_FLOAT = 2;

        public const int SET_STRING = 3;

        public const int GET_RETURN = 4;

        public const int IF = 5;

        public const int ELSE = 6;

        public const int END_IF = 7;

        public const int LABEL = 8;

        public const int GOTO = 9;

        public const int COMMAND = 10;

        public const int END_SCRIPT = 11;

        protected Script script;

        public int systemCommand;

        public ScriptCommand(Script s, int com)
        {
            this.script = s;
            this.systemCommand = com;
        }

        public abstract void read(DataInputStream dis);

        public abstract void execute();

        /// <summary>
        /// Builds the command for the tag byte and lets it read its own operands.
        /// </summary>
        public static ScriptCommand read(DataInputStream dis, Script script)
        {
            // readByte yields a signed byte, so tag bytes from 128 to 255 arrive negative and fall
            // through the switch like any other unknown tag.
            sbyte b = dis.readByte();
            ScriptCommand com = null;
            switch (b)
            {
                // Int and float assignments share one command type; the tag tells them apart.
                case 1:
                    com = new ScriptCommandSet(script, b);
                    break;
                case 2:
                    com = new ScriptCommandSet(script, b);
                    break;
                case 3:
                    com = new ScriptCommandSetString(script, b);
                    break;
                case 4:
                    com = new ScriptCommandGetReturn(script, b);
                    break;
                case 5:
                    com = new ScriptCommandIf(script, b);
                    break;
                case 6:
                    com = new ScriptCommandElse(script, b);
                    break;
                case 7:
                    com = new ScriptCommandEndIf(script, b);
                    break;
                case 8:
                    com = new ScriptCommandLabel(script, b);
                    break;
                case 9:
                    com = new ScriptCommandGoto(script, b);
                    break;
                case 10:
                    com = new ScriptCommandEllicia(script, b);
                    break;
                case 11:
                    com = new ScriptCommandEndScript(script, b);
                    break;
            }
            // A tag outside 1 to 11 leaves com null and throws here.
            com.read(dis);
            return com;
        }

        /// <summary>
        /// Has no body, so calling it has no effect.
        /// </summary>
        public void Search()
        {
        }
    }
}
