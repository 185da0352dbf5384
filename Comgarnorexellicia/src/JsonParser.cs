/********************************
 * JSONパーサクラス
 *
 * // 使う時
 * JsonParser parser = new JsonParser();
 * System.Collections.Hashtable hash = parser.Parse(jsonData);
 * // hash["key"] とかで読める。
 **************************/
using System;
using System.IO;
using System.Collections;
using System.Globalization;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// Recursive-descent parser that maps objects to Hashtable, arrays to ArrayList, every number
	/// to double, strings to string, true and false to bool, and null to null.
	/// </summary>
	class JsonParser
	{
		/// <summary>
		/// Drops everything before the first '{' and ignores anything after the value that ends
		/// there. For example, "[{}]" parses as the empty object and the trailing ']' is never
		/// read. A non-object result gives null through the 'as' cast.
		/// </summary>
		public Hashtable Parse(string json_string)
		{
			if (json_string == null) {
				return null;
			}
			int index = json_string.IndexOf ('{');
			if (index < 0) {
				return null;
			}
			json_string = json_string.Remove (0, index);
			StringReader reader = new StringReader(json_string);
			object value;
			bool parsed;
			try {
				parsed = _Parse(out value, reader);
			} catch (OverflowException) {
				return null;
			}
			if (parsed)
			{
				return value as Hashtable;
			} else {
				return null;
			}
		}
		
		bool _Parse(out object value, StringReader reader)
		{
			SkipWhiteSpace(reader);
			// At end of input Peek returns -1, and Convert.ToChar(-1) throws OverflowException.
			// Truncated text therefore ends in an exception instead of a false return, and the
			// same holds in the helpers below; Parse turns it into null.
			int c = reader.Peek ();
			// The opening quote, bracket or brace is consumed here, so each helper starts just
			// after it. The literals are matched whole by Match.
			switch(Convert.ToChar(c))
			{
			case 'n':
				return _ParseNull (out value, reader);
			case 'f':
				return _ParseFalse(out value, reader);
			case 't':
				return _ParseTrue (out value, reader);
			case '"':
				reader.Read ();
				return _ParseString (out value, reader);
			case '[':
				reader.Read ();
				return _ParseArray (out value, reader);
			case '{':
				reader.Read ();
				return _ParseObject (out value, reader);
			default : return _ParseNumber (out value, reader);
			}
		}

		bool _ParseNull(out  object value, StringReader reader)
		{
			value = null;
			if(Match(reader, "null"))
			{
				return true;
			}else{
				return false;
			}
		}
		bool _ParseFalse(out object value, StringReader reader)
		{
			value = null;
			if(Match(reader, "false"))
			{
				value = false;
				return true;
			}else{
				return false;
			}
		}
		bool _ParseTrue(out object value, StringReader reader)
		{
			value = null;
			if(Match(reader, "true"))
			{
				value = true;
				return true;
			}else{
				return false;
			}
		}
		
		/// <summary>
		/// Starts after the opening quote and ends by consuming the closing one. A raw control
		/// character below 0x20 rejects the string.
		/// </summary>
		bool _ParseString(out object value, StringReader reader)
		{
			string s = "";
			value = null;
			
			for (;;)
			{
				int num = reader.Peek();
				char c = Convert.ToChar(num);
				if(c < 0x20) {
					return false;
				}
				if(c == '"') {
					reader.Read();
					value = s;
					return true;
				}
				if(c == '\\' ) {
					reader.Read ();
					num = reader.Peek ();
					if (num == -1) {
						return false;
					}
					c = Convert.ToChar(num);
					switch(c)
					{
					case '"' :  s += "\""; break;
					case '\\' : s += "\\"; break;
					case '/' :  s += "/" ; break;
					case 'b' :  s += "\b"; break;
					case 'f' :  s += "\f"; break;
					case 'n' :  s += "\n"; break;
					case 'r' :  s += "\r"; break;
					case 't' :  s += "\t"; break;
					case 'u' :
						reader.Read ();
						char[] hex = new char[4];
						if (reader.Read (hex, 0, 4) != 4) {
							return false;
						}
						int code;
						if (!int.TryParse (new string (hex), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) {
							return false;
						}
						s += ((char)code).ToString ();
						continue;
					default : return false;
					}
					reader.Read ();
					continue;
				}
				reader.Read ();
				s += c.ToString ();
			}
		}

		/// <summary>
		/// Collects any run of digits, signs, dots and e/E and hands it to double.Parse. "1e3"
		/// becomes 1000.0, while "-" or an empty run (an unexpected character) fails and returns
		/// false.
		/// </summary>
		bool _ParseNumber(out object value, StringReader reader)
		{
			string digits = "";
			for (;;) {
				int num = reader.Peek ();
				char c = Convert.ToChar (num);
				if (('0' <= c && c <= '9') ||
					c == '+' ||
					c == '-' ||
					c == '.' ||
					c == 'e' || c == 'E') {
					digits += c;
					reader.Read ();
				} else {
					break;
				}
			}
			double d;
			try {
				d = double.Parse (digits, CultureInfo.InvariantCulture);
				value = d;
				return true;
			} catch (Exception e) {
				e.ToString ();
				value = null;
				return false;
			}
		}

		/// <summary>
		/// An empty "[]" is caught by the first Expect. A trailing comma as in "[1,]" fails,
		/// because ']' reaches _ParseNumber as an empty run.
		/// </summary>
		bool _ParseArray(out object value, StringReader reader)
		{
			ArrayList l = new ArrayList ();
			value = null;
			if (Expect (']', reader)) {
				value = l;
				return true;
			}
			do {
				object v;
				if( !_Parse (out v, reader) ) {
					return false;
				}
				l.Add (v);
			} while (Expect (',', reader));
			value = l;
			return Expect (']', reader);
		}
		/// <summary>
		/// Keys must be quoted strings. A repeated key keeps the last value, so {"a":1,"a":2} gives
		/// a = 2.0.
		/// </summary>
		bool _ParseObject(out object value, StringReader reader)
		{
			Hashtable h = new Hashtable();
			value = null;
			if( Expect('}', reader) ) {
				value = h;
				return true;
			}
			do {
				object k = null;
				object v = null;
				if (!Expect ('"', reader)) {
					return false;
				}
				if( !_ParseString(out k, reader) ) {
					return false;
				}
				if( !Expect(':', reader) ) {
					return false;
				}
				if( !_Parse(out v, reader) ) {
					return false;
				}
				h[k as string] = v;
			} while ( Expect (',', reader) );
			value = h;
			return Expect ('}', reader);
		}
		
		//共通(部分文字列判定)
		bool Match(StringReader reader, string pattern)
		{
			// Characters matched before a mismatch stay consumed, but a false return makes the
			// whole parse fail anyway.
			char[] p = pattern.ToCharArray ();
			for (int i = 0; i < p.Length; i++) {
				char c = p [i];
				if (c != Convert.ToChar (reader.Peek ())) {
					return false;
				}
				reader.Read ();
			}
			return true;
		}
		/// <summary>
		/// Only space, tab, LF and CR count as whitespace.
		/// </summary>
		void SkipWhiteSpace(StringReader reader)
		{
			for (;;) {
				int num = reader.Peek ();
				char c = Convert.ToChar (num);
				if (c == ' ' || c == '\t' ||
					c == '\n' || c == '\r') {
					reader.Read ();
				} else {
					break;
				}
			}
		}
		
		//文字確認
		bool Expect(char expect, StringReader reader)
		{
			// Consumes the character only when it matches, so a caller can test for ',' and then
			// for a closing bracket.
			SkipWhiteSpace (reader);
			int num = reader.Peek ();
			char c = Convert.ToChar (num);
			if (c != expect) { // [ ] { } , :
				return false;
			}
			reader.Read ();
			return true;
		}
	}
}
