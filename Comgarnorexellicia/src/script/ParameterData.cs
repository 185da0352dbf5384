/*
 * Holds one typed script value: type says which of _int, _float, _String or _arrayInt is
 * meaningful. read fills it from a stream, and each set overload changes type and the matching
 * field together. The binary operators combine this value with another and overwrite this one with
 * the result, so the left operand is consumed. Arithmetic and ordered comparisons only check
 * whether each side is int (type 1) and otherwise use _float, so a string or null side contributes
 * whatever _float last held. Comparisons and logical operators always leave an int 1 or 0.
 */
using System;

using java.io;

namespace com.garnorex.ellicia.script
{
    /// <summary>
    /// Typed script value: type picks which field is valid, and the arithmetic and comparison
    /// operators replace this value in place.
    /// </summary>
    public class ParameterData
    {
        /// <summary>
        /// type is not assigned here, so it keeps the int default 0, which is TYPE_NULL.
        /// </summary>
        public ParameterData()
        {
            this._int = 0;
            this._float = 0f;
            this._String = null;
            this._arrayInt = null;
            this.prev = null;
        }

        /// <summary>
        /// Only the field that matches the type byte is written, so the other fields keep whatever
        /// they held before the call.
        /// </summary>
        public void read(DataInputStream dis)
        {
            // The type byte comes first; type 5 stores the operator code in _int, and unknown
            // types read nothing more.
            this.type = dis.readByte();
            int num = this.type;
            if (num != 1)
            {
                if (num != 2)
                {
                    if (num != 3)
                    {
                        if (num != 4)
                        {
                            if (num != 5)
                            {
                                return;
                            }
                            // readByte yields a signed byte that is widened into _int, where the
                            // value lines up with the OPERATOR_ constants 0 to 13.
                            this._int = dis.readByte();
                        }
                        else
                        {
                            // A count, then that many ints.
                            this._arrayInt = new int[dis.readInt()];
                            // A zero count leaves an empty array and reads no ints.
                            for (int i = 0; i < this._arrayInt.Length; i++)
                            {
                                this._arrayInt[i] = dis.readInt();
                            }
                        }
                    }
                    else
                    {
                        this._String = dis.readUTF();
                    }
                }
                else
                {
                    this._float = dis.readFloat();
                }
            }
            else
            {
                this._int = dis.readInt();
            }
        }

        /// <summary>
        /// Changes only the type, so _int and the other fields keep their old contents, and
        /// int-reading operators such as not still see them.
        /// </summary>
        public void set()
        {
            this.type = 0;
        }

        /// <summary>
        /// Booleans are stored as int 1 or 0, which is what not, and and or test.
        /// </summary>
        public void set(bool is0)
        {
            if (is0)
            {
                this.set(1);
            }
            else
            {
                this.set(0);
            }
        }

        /// <summary>
        /// Only type and _int change; _float and _String still hold earlier values that a later
        /// float-reading operator may pick up.
        /// </summary>
        public void set(int n)
        {
            this.type = 1;
            this._int = n;
        }

        public void set(float n)
        {
            this.type = 2;
            this._float = n;
        }

        public void set(string s)
        {
            this.type = 3;
            this._String = s;
        }

        public void set(int[] n)
        {
            this.type = 4;
            this._arrayInt = n;
        }

        /// <summary>
        /// Array values fall through to default and are not copied, so the target keeps its old
        /// type and data.
        /// </summary>
        public void set(ParameterData data)
        {
            // Operator values (type 5) and unknown types also land in default, so they are not
            // copied either.
            switch (data.type)
            {
                case 0:
                    set();
                    break;
                case 1:
                    set(data._int);
                    break;
                case 2:
                    set(data._float);
                    break;
                case 3:
                    set(data._String);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2; a value of any other
        /// type is left unchanged.
        /// </summary>
        public void castInt()
        {
            if (2 == type)
            {
                set((int)_float);
            }
        }

        /// <summary>
        /// Large ints can lose precision as float, for example 16777217 becomes 16777216.
        /// </summary>
        public void castFloat()
        {
            if (1 == type)
            {
                set((float)_int);
            }
        }

        /// <summary>
        /// An int result comes only when both sides are int; any float side gives a float result.
        /// </summary>
        public void plus(ParameterData data)
        {
            // For example, int 3 plus float 1.5 takes the inner else branch and stores float 4.5
            // with type 2.
            if (1 == type)
            {
                if (1 == data.type)
                {
                    set(_int + data._int);
                }
                else
                {
                    set(_int + data._float);
                }
            }
            else if (1 == data.type)
            {
                set(_float + data._int);
            }
            else
            {
                set(_float + data._float);
            }
        }

        /// <summary>
        /// Same branching as plus, so int 5 minus float 0.5 stores float 4.5, while int 5 minus int
        /// 7 stores int -2.
        /// </summary>
        public void minus(ParameterData data)
        {
            if (1 == type)
            {
                if (1 == data.type)
                {
                    set(_int - data._int);
                }
                else
                {
                    set(_int - data._float);
                }
            }
            else if (1 == data.type)
            {
                set(_float - data._int);
            }
            else
            {
                set(_float - data._float);
            }
        }

        /// <summary>
        /// Same branching as plus; only int times int keeps type int, so 3 * 2 gives int 6 and 3 *
        /// 2.0 gives float 6.
        /// </summary>
        public void multi(ParameterData data)
        {
            if (1 == type)
            {
                if (1 == data.type)
                {
                    set(_int * data._int);
                }
                else
                {
                    set(_int * data._float);
                }
            }
            else if (1 == data.type)
            {
                set(_float * data._int);
            }
            else
            {
                set(_float * data._float);
            }
        }

        /// <summary>
        /// When either side is float this is float division, where a zero divisor gives infinity or
        /// NaN instead of throwing; int 7 by float 2 gives 3.5.
        /// </summary>
        public void div(ParameterData data)
        {
            if (1 == type)
            {
                // Int by int is integer division, so 7 / 2 gives 3, and a zero divisor throws.
                if (1 == data.type)
                {
                    set(_int / data._int);
                }
                else
                {
                    set(_int / data._float);
                }
            }
            else if (1 == data.type)
            {
                set(_float / data._int);
            }
            else
            {
                set(_float / data._float);
            }
        }

        /// <summary>
        /// The remainder keeps the sign of the dividend: -7 % 3 gives -1, and 7.5 % 2 gives float
        /// 1.5. An int zero divisor throws, while a float side gives NaN.
        /// </summary>
        public void rem(ParameterData data)
        {
            if (1 == type)
            {
                if (1 == data.type)
                {
                    set(_int % data._int);
                }
                else
                {
                    set(_int % data._float);
                }
            }
            else if (1 == data.type)
            {
                set(_float % data._int);
            }
            else
            {
                set(_float % data._float);
            }
        }

        /// <summary>
        /// The result replaces this value, so 3 &gt; 2.5 turns this value into int 1, whatever its
        /// type was before.
        /// </summary>
        public void grater(ParameterData data)
        {
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int > data._int);
                }
                else
                {
                    flag = (_int > data._float);
                }
            }
            else if (1 == data.type)
            {
                flag = (_float > data._int);
            }
            else
            {
                flag = (_float > data._float);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// Same int/float choice as grater; 2 &gt;= 2.0 compares as float and stores 1.
        /// </summary>
        public void graterEqual(ParameterData data)
        {
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int >= data._int);
                }
                else
                {
                    flag = (_int >= data._float);
                }
            }
            else if (1 == data.type)
            {
                flag = (_float >= data._int);
            }
            else
            {
                flag = (_float >= data._float);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// A NaN _float on either side makes every ordered comparison false, so the stored result
        /// is 0.
        /// </summary>
        public void less(ParameterData data)
        {
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int < data._int);
                }
                else
                {
                    flag = (_int < data._float);
                }
            }
            else if (1 == data.type)
            {
                flag = (_float < data._int);
            }
            else
            {
                flag = (_float < data._float);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// Same branching as less, with equality also counted as true.
        /// </summary>
        public void lessEqual(ParameterData data)
        {
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int <= data._int);
                }
                else
                {
                    flag = (_int <= data._float);
                }
            }
            else if (1 == data.type)
            {
                flag = (_float <= data._int);
            }
            else
            {
                flag = (_float <= data._float);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// Anything that is neither int nor float is compared as a string, and a null _String
        /// throws.
        /// </summary>
        public void equal(ParameterData data)
        {
            // Int against float converts the int to float, so 16777217 equal to 16777216f stores
            // 1. When this side is a string, the other side's _String is used whatever its type,
            // and a null there gives 0 through string.Equals.
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int == data._int);
                }
                else
                {
                    flag = (_int == data._float);
                }
            }
            else if (2 == type)
            {
                if (1 == data.type)
                {
                    flag = (_float == data._int);
                }
                else
                {
                    flag = (_float == data._float);
                }
            }
            else
            {
                flag = _String.Equals(data._String);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// Follows the same branches as equal and stores 1 exactly where equal would store 0,
        /// including the NaN case.
        /// </summary>
        public void notEqual(ParameterData data)
        {
            bool flag;
            if (1 == type)
            {
                if (1 == data.type)
                {
                    flag = (_int != data._int);
                }
                else
                {
                    flag = (_int != data._float);
                }
            }
            else if (2 == type)
            {
                if (1 == data.type)
                {
                    flag = (_float != data._int);
                }
                else
                {
                    flag = (_float != data._float);
                }
            }
            else
            {
                flag = !_String.Equals(data._String);
            }
            set(flag ? 1 : 0);
        }

        /// <summary>
        /// Logical ops read only _int and take exactly 1 as true, so 2 counts as false in and and
        /// or.
        /// </summary>
        public void not()
        {
            set((0 == _int) ? 1 : 0);
        }

        /// <summary>
        /// A float-typed side is judged by its leftover _int, since set(float) does not touch _int.
        /// </summary>
        public void and(ParameterData data)
        {
            set((1 == _int && 1 == data._int) ? 1 : 0);
        }

        /// <summary>
        /// With _int values 1 and 2 the result is 1, but 2 and 2 gives 0.
        /// </summary>
        public void or(ParameterData data)
        {
            set((1 == _int || 1 == data._int) ? 1 : 0);
        }

        /// <summary>
        /// Usually one of the TYPE_ constants; read can store any byte here, and such a value is
        /// then handled as float by arithmetic and as string by equal.
        /// </summary>
        public int type;

        /// <summary>
        /// Int payload for type 1, operator code for type 5, and the truth value read by not, and
        /// and or.
        /// </summary>
        public int _int;

        public float _float;

        public string _String;

        /// <summary>
        /// set(int[]) stores the caller's array reference, and set(ParameterData) never copies this
        /// field.
        /// </summary>
        public int[] _arrayInt;

        /// <summary>
        /// Equals the field default, so a newly built value reads as null-typed.
        /// </summary>
        public const int TYPE_NULL = 0;

        public const int TYPE_INT = 1;

        public const int TYPE_FLOAT = 2;

        public const int TYPE_STRING = 3;

        public const int TYPE_ARRAY = 4;

        public const int TYPE_OPERATOR = 5;

        /// <summary>
        /// Operator codes kept in _int of a type 5 value; read takes them from a single byte.
        /// </summary>
        public const int OPERATOR_PLUS = 0;

        public const int OPERATOR_MINUS = 1;

        public const int OPERATOR_MULTI = 2;

        public const int OPERATOR_DIV = 3;

        public const int OPERATOR_REM = 4;

        public const int OPERATOR_GRATER = 5;

        public const int OPERATOR_GRATER_EQUAL = 6;

        public const int OPERATOR_LESS = 7;

        public const int OPERATOR_LESS_EQUAL = 8;

        public const int OPERATOR_EQUAL = 9;

        public const int OPERATOR_NOT_EQUAL = 10;

        public const int OPERATOR_NOT = 11;

        public const int OPERATOR_AND = 12;

        public const int OPERATOR_OR = 13;

        /// <summary>
        /// Link to a previous value; it is only reset in the constructor.
        /// </summary>
        public ParameterData prev;
    }
}
