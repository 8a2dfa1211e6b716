/*
 * Gives display text by wording ID in the current language, from a tab-separated table beside the
 * program that is read once, on the first lookup. WordingChanged only sets the language and the
 * ID-prefix flag. GetWordingById loads the file if needed, picks that language's column, falls
 * back to English and can prefix the ID. GetCustomWords maps small numbers onto the custom ID
 * range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Model;

namespace Plugin.Common
{
    public class WordingManagerInstance
    {
        /// <summary>
        /// 文言ファイル（exeと同じフォルダ、タブ区切り。1行目は ID と言語名（LanguageEnum）、以降は 文言ID と言語ごとの文言）
        /// </summary>
        private const string WordingFileName = "Wording.tsv";

        /// <summary>
        /// GetCustomWordsの番号に足す文言ID（カスタム文言は 90000001 から）
        /// </summary>
        private const int CustomWordsBaseId = 90000000;

        /// <summary>
        /// 文言ID → 言語ごとの文言（列の順は languageColumns）
        /// </summary>
        private Dictionary<int, string[]> wordings;

        /// <summary>
        /// 文言ファイルの列の言語
        /// </summary>
        private List<LanguageEnum> languageColumns;

        /// <summary>
        /// 現在の言語
        /// </summary>
        private LanguageEnum language = LanguageEnum.English;

        /// <summary>
        /// 文言IDを表示するFlag
        /// </summary>
        private bool wordIdDraw;

        /// <summary>
        /// 言語と文言ID表示を切り替える。以降の文言取得はこの言語になる。
        /// </summary>
        public void WordingChanged(LanguageEnum language, bool wordIdDraw)
        {
            this.language = language;
            this.wordIdDraw = wordIdDraw;
        }

        /// <summary>
        /// Uses the option flag alone, since the second flag is true.
        /// </summary>
        public string GetWordingById(int id) => GetWordingById(id, true);

        /// <summary>
        /// 文言を取得する。現在の言語の文言がなければ英語の文言、IDがなければ空文字。
        /// wordIdDrawがfalseの場合、オプションに関係なく文言IDを表示しない。
        /// </summary>
        public string GetWordingById(int id, bool wordIdDraw)
        {
            if (wordings == null)
            {
                LoadWordingFile();
            }
            if (!wordings.TryGetValue(id, out string[] texts))
            {
                return string.Empty;
            }

            int column = languageColumns.IndexOf(language);
            // A language with no column in the file gives empty text here, and so takes the
            // English text below.
            string text = column >= 0 ? texts[column] : string.Empty;
            if (string.IsNullOrEmpty(text))
            {
                // Precondition: the header must list English; otherwise IndexOf gives -1 and this
                // index throws.
                text = texts[languageColumns.IndexOf(LanguageEnum.English)];
            }

            // Both flags must be set: for example, ID 1001 with the text Save becomes [1001]Save.
            if (this.wordIdDraw && wordIdDraw)
            {
                text = "[" + id + "]" + text;
            }
            return text;
        }

        /// <summary>
        /// カスタム文言（Milestoneログイン画面：1 コンピューター … 7 Windows認証（現在のユーザー））
        /// </summary>
        public string GetCustomWords(int no) => GetWordingById(CustomWordsBaseId + no);

        /// <summary>
        /// 文言ファイルを読み込む
        /// </summary>
        private void LoadWordingFile()
        {
            // A missing file throws here and wordings stays null, so the next lookup tries to load
            // it again.
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WordingFileName));

            var columns = new List<LanguageEnum>();
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < header.Length; i++)
            {
                // Header names must match LanguageEnum member names exactly; an unknown name makes
                // Enum.Parse throw ArgumentException.
                columns.Add((LanguageEnum)Enum.Parse(typeof(LanguageEnum), header[i]));
            }

            var table = new Dictionary<int, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                string[] texts = new string[columns.Count];
                // Short rows leave later languages null, which the English fallback covers; extra
                // cells are ignored.
                Array.Copy(cells, 1, texts, 0, Math.Min(cells.Length - 1, columns.Count));
                // A repeated ID keeps the texts of the last such line; a non-numeric ID throws
                // FormatException.
                table[Convert.ToInt32(cells[0])] = texts;
            }

            // Both fields are set only after the whole file has parsed, so a failure midway leaves
            // nothing half-loaded.
            languageColumns = columns;
            wordings = table;
        }
    }
}
