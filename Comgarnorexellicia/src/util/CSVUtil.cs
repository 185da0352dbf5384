/*
 * Turns Shift_JIS-encoded CSV bytes into a table of string fields, one row per record.
 * getParameters decodes the bytes, and splitRecord cuts the text at CRLF pairs and discards empty
 * lines and lines starting with #. splitField then breaks each remaining record into fields,
 * reading double-quoted fields in which a doubled quote stands for one quote. The stream overload
 * only reads the bytes and passes them to the byte overload. Each record is split on its own, so
 * rows can have different field counts.
 */
namespace com.garnorex.ellicia.util {
    using System;
    using com.garnorex.ellicia;

    public abstract class CSVUtil {
        protected CSVUtil() {
        }

        public static string[][] getParameters(sbyte[] data) {
            // Each sbyte is reinterpreted bit for bit, so -126 becomes 130 and the decoder sees
            // the stored byte values.
            byte[] dataB = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) {
                dataB[i] = unchecked((byte) data[i]);
            }

            string text = "";
            text = System.Text.Encoding.GetEncoding("shift_jis").GetString(dataB); //SJISを標準文字コ−ドに変換

            Tools.trace("CSVUtil:GetParameters() text=" + text);
            string[] records = splitRecord(text);
            string[][] ret = new string[records.Length][];
            for (int i = 0; i < records.Length; i++) {
                ret[i] = splitField(records[i]);
                Tools.trace("CSVUtil:GetParameters() ret[" + i + "]=" + ret[i]);
            }
            return ret;
        }

        public static string[][] getParameters(java.io.InputStream is0) {
            // Reads as many bytes as available() reports into one buffer and parses those.
            sbyte[] data = new sbyte[is0.available()];
            is0.read(ref data);
            return getParameters(data);
        }

        private static string[] splitRecord(string text) {
            int idx = 0;
            int cnt = 0;
            // The first pass counts pieces as one more than the number of CRLF pairs; "a\r\nb\r\n"
            // gives 3, the last one empty.
            do {
                idx = text.IndexOf("\r\n", idx);
                cnt++;
                if (0 > idx) {
                    break;
                }
                idx += 2;
            } while (true);
            string[]
            recordsBeforeTrim = new string[cnt];
            idx = 0;
            cnt = 0;
            // The second pass cuts at each CRLF and drops the pair; a lone \n is not a separator
            // and stays inside its record.
            do {
                idx = text.IndexOf("\r\n");
                if (0 > idx) {
                    recordsBeforeTrim[cnt] = text;
                    break;
                } else {
                    recordsBeforeTrim[cnt] = ExMethod.substring(text, 0, idx);
                    cnt++;
                    text = ExMethod.substring(text, idx + 2);
                }
            } while (true);

            // Empty records and records starting with # are counted first to size the array, then
            // copied, so "a\r\n#c\r\n" yields just "a".
            cnt = 0;
            for (int i = 0; i < recordsBeforeTrim.Length; i++) {
                if (recordsBeforeTrim[i].Length != 0 && !ExMethod.startsWith(recordsBeforeTrim[i], "#")) {
                    cnt++;
                }
            }
            string[] records = new string[cnt];
            cnt = 0;
            for (int i = 0; i < recordsBeforeTrim.Length; i++) {
                if (recordsBeforeTrim[i].Length != 0 && !ExMethod.startsWith(recordsBeforeTrim[i], "#")) {
                    records[cnt] = recordsBeforeTrim[i];
                    cnt++;
                }
            }
            return records;
        }

        private static string[] splitField(string record) {
            // Fields are stored under their position 0, 1, 2 and so on, then copied out in that
            // order.
            java.util.Hashtable h = new java.util.Hashtable();
            string literalStr = null;
            do {
                // A quoted run is read up to the next quote, and back-to-back quoted runs are
                // joined with a quote, so "a""b",c parses to a"b and c.
                if (ExMethod.startsWith(record, "\"")) {
                    // ""で始まっていた場合
                    int i = record.IndexOf("\"", 1);
                    string @sub = ExMethod.substring(record, 1, i);
                    if (literalStr == null) {
                        literalStr = @sub;
                    } else {
                        literalStr = literalStr + "\"" + @sub;
                    }
                    record = ExMethod.substring(record, i + 1);
                } else if (literalStr != null) {
                    h.put(new Integer(h.size()), literalStr);
                    literalStr = null;
                    if (!ExMethod.startsWith(record, ",")) {
                        break;
                    }
                    record = ExMethod.substring(record, 1);
                } else {
                    // An unquoted field runs to the next comma; with none left, the rest is the
                    // last field, so a trailing comma gives a final empty field.
                    int i = record.IndexOf(',');
                    if (0 > i) {
                        h.put(new Integer(h.size()), record);
                        break;
                    } else {
                        h.put(new Integer(h.size()), ExMethod.substring(record, 0, i));
                        record = ExMethod.substring(record, i + 1);
                    }
                }
            } while (true);

            string[] str = new string[h.size()];
            for (int i = 0; i < str.Length; i++) {
                str[i] = (string) h.get(new Integer(i));
            }

            h = null;
            return str;
        }
    }
}
