/*
 * Text helpers for the game UI: splitting on a delimiter, wrapping text to a pixel width, and
 * formatting numbers and remaining times. split(str, width), splitText and draw measure with
 * Font.getDefaultFont and its getLineBreak, so their line breaks depend on that font. The other
 * methods are plain string work, and no method keeps state between calls.
 */
namespace com.garnorex.ellicia.util {
    using System;
    using com.tordetra.ui;
    using System.Globalization;

    public abstract class StringUtil {
        protected StringUtil() {
        } // Do not create new instances

        /// <summary>
        /// ","ごとに分割して文字列配列で返します。
        /// </summary>
        /// <param name="str">String</param>
        /// <returns>String[]</returns>
        public static string[] split(string str) {
            // A null input gives an empty array here, while split(str, deli) returns null for
            // null.
            if (str == null) {
                return new string[0];
            }
            return split(str, ',');
        }

        /// <summary>
        /// deliごとに分割して文字列配列で返します。
        /// </summary>
        /// <param name="str">String</param>
        /// <param name="deli">char</param>
        /// <returns>String[]</returns>
        public static string[] split(string str, char deli) {
            if (str == null) {
                return null;
            }
            int a = 0;
            // The counting pass finds one entry per delimiter plus one: "a,,b," has three commas
            // and gives a, empty, b and empty, and an empty string gives one empty entry.
            int cnt = 0;

            // 分割数のカウント
            do {
                a = str.IndexOf(deli, a);
                cnt++;
                if (-1 == a) {
                    break;
                }
                // -------------------------------
                // 前回文字が見つかった箇所から探す
                // -------------------------------
                a++;
            } while (true);
            string[] str2 = new string[cnt];
            int begin = 0;
            a = str.IndexOf(deli);
            int j = 0;

            // 分割
            do {
                if (-1 == a) {
                    break;
                }
                // Each piece ends just before the next delimiter and the search resumes one past
                // it; the piece after the last delimiter, possibly empty, is filled in after the
                // loop.
                str2[j] = ExMethod.substring(str, begin, a);
                begin = a + 1;
                a = str.IndexOf(deli, begin);
                j++;
            } while (true);
            str2[j] = ExMethod.substring(str, begin);
            return str2;
        }

        /// <summary>
        /// 一定の長さで分割。改行不可。
        /// </summary>
        /// <param name="str">String</param>
        /// <param name="width">int</param>
        /// <returns>String[]</returns>
        public static string[] split(string str, int width) {
            // 初回生成文字列配列の行数
            Tools.trace("str=" + str + " width=" + width);
            // Line count is at least ceil(pixel width / width), for example 250 px at width 100 gives 3,
            // and at least the number of lines the greedy breaking below produces.
            int firstLineNum = (Font.getDefaultFont().getBBoxWidth(str) - 1) / width + 1;
            int needLineNum = 0;
            for (string rest = str; ; ) {
                needLineNum++;
                if (Font.getDefaultFont().getBBoxWidth(rest) <= width) {
                    break;
                }
                int rindex = Font.getDefaultFont().getLineBreak(rest, 0, rest.Length, width);
                // A break at 0 or at the end makes no progress, so counting stops there instead of
                // looping on the same text.
                if (rindex <= 0 || rindex >= rest.Length) {
                    break;
                }
                rest = rest.Substring(rindex);
            }
            firstLineNum = Math.Max(firstLineNum, needLineNum);
            string[] ret = new string[firstLineNum];

            // 1行目を生成
            for (int i = 0; i < firstLineNum; i++) {
                int bboxWidth = Font.getDefaultFont().getBBoxWidth(str);
                Tools.trace("bboxWidth=" + bboxWidth + " str=" + str);

                // 分割必要の場合
                if (bboxWidth > width) {
                    // The break index counts chars and lies between text elements, so cutting
                    // there never splits a surrogate pair.
                    int index = Font.getDefaultFont().getLineBreak(str, 0, str.Length, width);

                    // 取得したインデックスまでを切り取る。

                    ret[i] = str.Substring(0, index);

                    // 文字列分割位置が最後尾に達したら無限ループ判定する。
                    if (index >= str.Length) {
                        Tools.trace("string splitted at just end of the string");
                        Tools.trace("index=" + index + " str.Length=" + str.Length);
                        // Emptying str when the break lands at the end leaves nothing to cut in
                        // later iterations.
                        str = "";
                    } else {
                        str = str.Substring(index);
                    }
                } else {
                    ret[i] = str;
                }
            }

            // 出力
            return ret;
        }

        /// <summary>
        /// 指定文字で分割される文字列を文字列配列で返します。
        /// 索引[0]は　分割した文字の左側で
        /// 索引[1]は　分割した文字の右側の文字列を格納します。
        /// </summary>
        /// <param name="str">String</param>
        /// <param name="deli">char</param>
        /// <returns>String[]</returns>
        public static string[] token(string str, char deli) {
            if (str == null) {
                return null;
            }
            // With '=', "key=value" gives {"key", "value"} and "key=" gives {"key", ""}; text
            // without the delimiter comes back as a one-element array, which callers tell apart by
            // length.
            int i = str.IndexOf(deli);
            if (-1 == i) {
                return new string[] { str };
            }
            string[] str2 = new string[2];
            str2[0] = ExMethod.substring(str, 0, i);
            i++;
            if (i >= str.Length) {
                str2[1] = "";
            } else {
                str2[1] = ExMethod.substring(str, i);
            }
            return str2;
        }

        /// <summary>
        /// 指定文字で分割される文字列を文字列配列で返します。
        /// </summary>
        /// <param name="str">String</param>
        /// <returns>String[]</returns>
        public static string[] wisper(string str) {
            // Splits text of the form before "inside" after into three trimmed parts, so abc "def"
            // ghi gives abc, def and ghi; fewer than two quote characters give null.
            string[] strs = token(str, '"');
            if (strs == null || strs.Length < 2) {
                return null;
            }
            string[] ret = new string[3];
            ret[0] = strs[0].Trim();
            //trim->スペースや制御文字などを文字列から取り除く
            strs = token(strs[1], '"');
            if (strs == null || strs.Length < 2) {
                return null;
            }
            ret[1] = strs[0].Trim();
            ret[2] = strs[1].Trim();
            return ret;
        }

        /// <summary>
        /// 金額用（3桁づつカンマ）
        /// </summary>
        /// <param name="num">long</param>
        /// <returns>String</returns>
        public static string numFormat(long num) {
            java.lang.StringBuffer str = new java.lang.StringBuffer(num.ToString());
            // Commas go in every three digits counting from the right, so 1234567 becomes
            // 1,234,567, and numbers of three digits or fewer are unchanged.
            for (int i = str.Length - 3; i > 0; i -= 3) {
                str.insert(i, ',');
            }
            return str.ToString();
        }

        /// <summary>
        /// 指定された値をString型に変換し、digit分の桁数が足りない場合は「0」を挿入する
        /// </summary>
        public static string numFormat(int num, int digit) {
            int i = 1;
            // i counts decimal digits, then zeros are prepended up to digit places: 7 with digit 3
            // gives 007, and a number already that long is left alone.
            for (int tmp = num; tmp >= 10; tmp /= 10) {
                i++;
            }
            String ret = num.ToString();
            for (int j = 0; j < digit - i; j++) {
                ret = "0" + ret;
            }
            return ret;
        }

        /// <summary>
        /// 指定された値をString型に変換し、小数点以下を表示します。
        /// 整数部を num/(10^digit) で計算し、
        /// 少数部を num%(10^digit) で計算します。
        /// </summary>
        public static string numFormatPeriod(int num, int digit) {
            // 10^digit のを generate
            int deno = 1;
            // deno becomes 10 to the power digit, for example 100 for digit 2, and splits num into
            // whole and fractional parts.
            for (int i = 0; i < digit; i++) {
                deno *= 10;
            }

            int prt = num / deno; // 整数部
            int din = num % deno; // 小数部

            // 小数部が0の場合
            string ret = prt.ToString();
            // A zero fractional part prints no point, so 100 with digit 2 gives 1; otherwise
            // digits are emitted one place at a time, keeping inner zeros and stopping after the
            // last nonzero digit, so 105 gives 1.05 and 150 gives 1.5.
            if (0 < din) {
                // 小数表示の場合
                ret += ".";

                // 小数部が解消されるまでループ。
                // ex. num=143 digit=2 の場合 prt=1 din=43
                // ループ判定用変数 din に対し、
                // １ループ目 din=43 prt=4
                // ２ループ目 din=3  prt=3
                // と prt を生成する。
                while (0 < din) {
                    deno /= 10;
                    prt = din / deno; // 整数部
                    din %= deno; // 小数部
                    ret += prt;
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定幅で折り返し文字列配列を生成します (PC版アスカを元に移植）。
        /// </summary>
        /// <param name="text">String</param>
        /// <param name="w">int</param>
        /// <returns>String[]</returns>
        public static string[] splitText(string text, int w) {
            int cnt = 0;
            int i = 0;

            // 行数取得[C#版]
            String[] retBefore;
            do {
                // Counting pass: each step takes one line, ending just past a newline if that
                // newline comes no later than the font's break, and otherwise at the break, which
                // is used as an index into the whole text; cnt ends as the number of lines the
                // fill pass writes.
                int br = Font.getDefaultFont().getLineBreak(text, i, (text.Length - i), w);
                int j = text.IndexOf("\n", i);
                if (0 <= j && j <= br) {
                    cnt++;
                    i = (j + 1);
                } else {
                    cnt++;
                    i = br;
                }
            } while (i < text.Length);

            // 1行目生成
            retBefore = new String[cnt];
            cnt = 0;
            do {
                // The fill pass repeats the same choice on the shrinking text from index 0; for
                // "ab\ncdef" at a width that holds all of it, the newline gives "ab" first, then
                // "cdef" fits and the loop stops.
                int br = Font.getDefaultFont().getLineBreak(text, 0, (text.Length - 0), w);
                int j = ExMethod.indexOf(text, "\n");
                if (0 <= j && j <= br) {
                    retBefore[cnt] = ExMethod.substring(text, 0, (j));
                    cnt++;
                    text = ExMethod.substring(text, (j + 1));
                } else if (br >= text.Length)
                    break;
                else {
                    retBefore[cnt] = ExMethod.substring(text, 0, (br));
                    cnt++;
                    text = ExMethod.substring(text, br);
                }
            } while (true);

            // The last piece, which already fits within w, is stored here.
            if (text.Length != 0) {
                retBefore[cnt] = text;
            }

            return retBefore;
        }

        /// <summary>
        /// 描画します。
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="text">String</param>
        /// <param name="x">int</param>
        /// <param name="y">int</param>
        /// <param name="w">int</param>
        /// <param name="lineNum">int</param>
        /// <param name="distance">int</param>
        public static void draw(Graphics g, string text, int x, int y, int w, int lineNum, int distance) {
            int cnt = 0;
            for (int i = 0; i < lineNum; i++) {
                // Each line runs from cnt to the font's break for width w; a break equal to cnt
                // means nothing is left, so drawing stops before lineNum.
                int lb = Font.getDefaultFont().getLineBreak(text, cnt, (text.Length - cnt), w);
                if (cnt == lb)
                    break;
                // Rows are 12 + distance pixels apart and each baseline sits one ascent below its
                // row top, so distance 4 puts rows at y, y+16 and y+32.
                g.drawString(ExMethod.substring(text, cnt, lb), x, (y + ((12 + distance) * i) + Font.getDefaultFont().getAscent()));
                cnt = lb;
            }
        }

        public static String timeLimit(long time) {
            // time is in milliseconds and is shown in the largest unit under its limit, rounded
            // up; subtracting 1 first keeps exact boundaries in the smaller unit, so 60000 gives
            // 60秒, 61000 gives 2分 and 3600000 gives 60分.
            time -= 1;
            time /= 1000;
            if (time < 60) {
                return (time + 1) + "秒";
            }
            time /= 60;
            if (time < 60) {
                return (time + 1) + "分";
            }
            time /= 60;
            if (time < 24) {
                return (time + 1) + "時間";
            }
            time /= 24;
            return (time + 1) + "日";
        }
    }
}
