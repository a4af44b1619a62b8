/*
 * Masks banned words in a text held on the shared instance. InitData loads the word list and files
 * each word's remaining characters in a WordGroup under the word's first character. The caller
 * then sets SourctText and calls Filter, which walks the text, looks up the group for each
 * normalized character, and asks Check whether a suffix follows, skipping separators. Matches are
 * replaced with the given character, and their original text is collected in IllegalWords. All
 * progress lives in fields (cursor, nextCursor, wordlenght), so one Filter call must finish before
 * another begins.
 */
namespace BralaVio.FightCorpse.Common
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using BrateLix.LocalData;

    public class WordFilter
    {
        private string dictionaryPath = string.Empty;
        private int cursor;
        /// <summary>
        /// Has one slot per UTF-16 code unit value, indexed directly by a word's first character; a
        /// null slot means no banned word starts with that character.
        /// </summary>
        private WordGroup[] MEMORYLEXICON = new WordGroup[0xffff];
        private string sourctText = string.Empty;
        private int wordlenght;
        private int nextCursor;
        private List<string> illegalWords = new List<string>();

        public void InitData()
        {
            using (Stream fileBytes = LocalDataManager.Instance.LoadProtoBufFile("badword.txt"))
            {
                List<string> list = Serializer.Deserialize<List<string>>(fileBytes);
                fileBytes.Close();
                fileBytes.Dispose();
                Array.Clear(this.MEMORYLEXICON, 0, this.MEMORYLEXICON.Length);
                foreach (string str in list)
                {
                    // The first character picks the slot and only the rest of the word is stored,
                    // so a one-character word becomes an empty suffix.
                    WordGroup group = this.MEMORYLEXICON[str[0]];
                    if (group == null)
                    {
                        group = new WordGroup();
                        this.MEMORYLEXICON[str[0]] = group;
                    }
                    group.Add(str.Substring(1));
                }
            }
        }

        private bool isAlphabet(char character)
        {
            return (((character >= 'a') && (character <= 'z')) || ((character >= 'A') && (character <= 'Z')));
        }

        private bool isCHS(char character)
        {
            return ((character >= 0x4e00) && (character <= 0x9fa5));
        }

        private bool isNum(char character)
        {
            return ((character >= '0') && (character <= '9'));
        }
        
        /// <summary>
        /// Matches blackWord against the text starting just after cursor, one character at a time.
        /// Before each comparison it skips characters that are not CJK ideographs, digits or ASCII
        /// letters, and counts them into wordlenght, which ends as the matched span after the first
        /// character. Example: for text "ab-c" and suffix "bc" from cursor 0, 'b' matches at 1, '-'
        /// at 2 is skipped, and 'c' matches at 3, giving true with wordlenght 3. The comparison
        /// uses the raw text, not the ToDBC form.
        /// </summary>
        private bool Check(string blackWord)
        {
            this.wordlenght = 0;
            this.nextCursor = this.cursor + 1;
            bool flag = false;
            for (int i = 0; i < blackWord.Length; i++)
            {
                int num2 = 0;
                if (this.nextCursor >= this.sourctText.Length)
                {
                    break;
                }
                for (int j = this.nextCursor; j < this.sourctText.Length; j++)
                {
                    if ((!this.isCHS(this.sourctText[j]) && !this.isNum(this.sourctText[j])) && !this.isAlphabet(this.sourctText[j]))
                    {
                        num2++;
                        if ((this.nextCursor + num2) >= this.sourctText.Length)
                        {
                            break;
                        }
                        this.wordlenght++;
                    }
                    else
                    {
                        break;
                    }
                }
                if (((this.nextCursor + num2) < this.sourctText.Length) && (blackWord[i] == this.sourctText[this.nextCursor + num2]))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                    break;
                }
                this.nextCursor = (this.nextCursor + 1) + num2;
                this.wordlenght++;
            }
            return flag;
        }

        /// <summary>
        /// Returns string.Empty when SourctText is empty. The character at each position is taken
        /// from the ToDBC form of the text, so full-width and upper-case letters reach the same
        /// group as their plain forms. The suffixes in the group are tried until one that is not
        /// empty matches; a match masks wordlenght + 1 characters from cursor in the copy. Continuing
        /// the "ab-c" example, all four characters become the replace character, "ab-c" is added to
        /// IllegalWords, and i and cursor both jump past it.
        /// </summary>
        public string Filter(char replaceChar)
        {
            if (this.sourctText != string.Empty)
            {
                this.cursor = 0;
                // IllegalWords holds only the words found by the latest call.
                this.illegalWords.Clear();
                char[] chArray = this.sourctText.ToCharArray();
                for (int i = 0; i < this.SourctText.Length; i++)
                {
                    char letter = this.ToDBC(this.SourctText)[i];
                    WordGroup group = this.MEMORYLEXICON[letter];
                    if (group != null)
                    {
                        for (int k = 0; k < group.Count(); k++)
                        {
                            string word = group.GetWord(k);
                            // An empty suffix comes from a one-character banned word and counts as
                            // a match without calling Check.
                            if ((word.Length == 0) || this.Check(word))
                            {
                                if (word.Length == 0)
                                {
                                    this.wordlenght = 0;
                                }
                                string item = string.Empty;
                                for (int j = 0; j < (this.wordlenght + 1); j++)
                                {
                                    item = item + chArray[j + this.cursor].ToString();
                                    chArray[j + this.cursor] = replaceChar;
                                }
                                this.illegalWords.Add(item);
                                // cursor and i move together, by wordlenght here and by one per
                                // loop step, so cursor equals i at the top of each iteration.
                                this.cursor += this.wordlenght;
                                i += this.wordlenght;
                                if (word.Length > 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    this.cursor++;
                }
                return new string(chArray);
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Builds the lexicon from a plain-text file at DictionaryPath. Each line is read with the
        /// system default encoding and normalized by ToDBC. The list is then sorted and adjacent
        /// duplicates are removed, and the words are filed by first character as in InitData.
        /// </summary>
        private void LoadDictionary()
        {
            if (this.DictionaryPath != string.Empty)
            {
                List<string> list = new List<string>();
                Array.Clear(this.MEMORYLEXICON, 0, this.MEMORYLEXICON.Length);
                string[] strArray = File.ReadAllLines(this.DictionaryPath, Encoding.Default);
                foreach (string str2 in strArray)
                {
                    string item = this.ToDBC(str2);
                    list.Add(item);
                }
                list.Sort(delegate(string key1, string key2) {
                    return key1.CompareTo(key2);
                });
                // Sorting first puts equal lines next to each other. Walking from the end lets
                // RemoveAt drop a duplicate without shifting entries not yet compared.
                for (int j = list.Count - 1; j > 0; j--)
                {
                    if (list[j].ToString() == list[j - 1].ToString())
                    {
                        list.RemoveAt(j);
                    }
                }
                foreach (string str3 in list)
                {
                    WordGroup group = this.MEMORYLEXICON[str3[0]];
                    if (group == null)
                    {
                        group = new WordGroup();
                        this.MEMORYLEXICON[str3[0]] = group;
                    }
                    group.Add(str3.Substring(1));
                }
            }
        }

        /// <summary>
        /// Turns the full-width ideographic space into an ASCII space and full-width forms U+FF01
        /// to U+FF5E into ASCII by subtracting 0xFEE0, then lowercases. Example: 'Ａ' (U+FF21)
        /// becomes 'A' and then 'a'.
        /// </summary>
        private string ToDBC(string input)
        {
            char[] chArray = input.ToCharArray();
            for (int i = 0; i < chArray.Length; i++)
            {
                if (chArray[i] == '　')
                {
                    chArray[i] = ' ';
                }
                else if ((chArray[i] > 0xff00) && (chArray[i] < 0xff5f))
                {
                    chArray[i] = (char) (chArray[i] - 0xfee0);
                }
            }
            return new string(chArray).ToLower();
        }
        
        /// <summary>
        /// instance 单例
        /// </summary>
        private static readonly WordFilter _instance = new WordFilter();

        /// <summary>
        /// 单例 instance
        /// </summary>
        public static WordFilter Instance
        {
            get
            {
                return _instance;
            }
        }
        
        public string DictionaryPath
        {
            get
            {
                return this.dictionaryPath;
            }
            set
            {
                this.dictionaryPath = value;
            }
        }
        
        public string SourctText
        {
            get
            {
                return this.sourctText;
            }
            set
            {
                this.sourctText = value;
            }
        }
        
        public List<string> IllegalWords
        {
            get
            {
                return this.illegalWords;
            }
        }
    }

    /// <summary>
    /// Holds, in load order, the suffixes of all banned words that share one first character.
    /// </summary>
    internal class WordGroup
    {
        private List<string> groupList;

        public WordGroup()
        {
            this.groupList = new List<string>();
        }

        public void Add(string word)
        {
            this.groupList.Add(word);
        }

        public int Count()
        {
            return this.groupList.Count;
        }
        
        
        public string GetWord(int index)
        {
            return this.groupList[index];
        }
    }
}
