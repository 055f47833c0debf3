/*
 * Represents one source, recycle or sink entry as an editable species list shown in a ListView
 * row. SetRegex loads the enabled flag, comment, list type and species from a match of one of the
 * regexes. SetString parses the comma list and keeps the raw text when it fails to parse, so the
 * typed entry survives. The written form depends on the target version through SaveFormatVer.
 * Backup, Clone and Revert all round-trip through ToSaveString and the same regexes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Reaction_Editor
    {
    public class SpeciesListReaction : Reaction
        {
        /// <summary>
        /// Clipboard format registered under the class's full name.
        /// </summary>
        public static DataFormats.Format Format = DataFormats.GetFormat(typeof(SpeciesListReaction).FullName);
        /// <summary>
        /// Matches 'Source: &lt;list&gt;'. An optional preceding ';RC&lt;n&gt;:' line supplies
        /// Comment. A leading ';' marks the entry disabled, and the conditional group then requires
        /// a trailing ';Enabled=false'.
        /// </summary>
        public static Regex SourceRegex1 = new Regex(@"(;RC(\d+|-): ?(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?(?<Type>Source)[^\S\r\n]*:(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// The 'SourceList: &lt;type&gt; &lt;list&gt;' form, where type is Source, Recycle or
        /// 'Source,Recycle'.
        /// </summary>
        public static Regex SourceRegex3 = new Regex(@"(;RC(\d+|-): ?(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?SourceList:\s*(?<Type>Source|Recycle|Source,Recycle)[^\S\r\n]+(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        public static Regex SinkRegex = new Regex(@"(;RC(\d+|-): ?(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?(?<Type>Sink)[^\S\r\n]*:(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        /// <summary>
        /// Only whether the species text parsed decides the status.
        /// </summary>
        protected override RxnStatuses Status
            {
            get
                {
                if (!_listOk)
                    return RxnStatuses.Invalid;

                return RxnStatuses.OK;
                }
            }

        ListType _sourceOrSink;

        public List<Species> SpeciesList
            {
            get { return _cache; }
            }
        /// <summary>
        /// Parsed species. When _listOk is false the text did not parse, and _rawString is what
        /// gets shown and saved instead.
        /// </summary>
        private List<Species> _cache = new List<Species>();
        private bool _listOk = true;

        /// <summary>
        /// Joins the parsed species with ', ', so A and B give 'A, B' and an empty list gives ''.
        /// </summary>
        public string SpeciesString
            {
            get
                {
                if (_listOk)
                    {
                    StringBuilder sb = new StringBuilder(_cache.Count);
                    for (int i = 0; i < _cache.Count; i++)
                        {
                        if (i < _cache.Count - 1)
                            {
                            sb.Append(_cache[i] + ", ");
                            }
                        else
                            {
                            sb.Append(_cache[i]);
                            }
                        }
                    return sb.ToString();
                    }
                else
                    {
                    return _rawString;
                    }
                }
            }
        string _rawString = "";


        public ListType SourceOrSink
            {
            get { return _sourceOrSink; }
            set
                {
                if (_sourceOrSink == value) return;
                _sourceOrSink = value;
                FireChanged();
                }
            }

        int _originalFmtVer;
        public override Reaction RevertReaction
            {
            get { return new SpeciesListReaction(this.OriginalMatch, this._originalFmtVer); }
            }

        public enum ListType
            {
            Source,
            SourceRecycle,
            Recycle,
            Sink
            }

        /// <summary>
        /// Subscribes to NowChanged so the row is redrawn after each change, then paints it once.
        /// </summary>
        public SpeciesListReaction(ListViewItem lvi)
            : base(new[] { "", ""})
            {
            LVI = lvi;
            this.NowChanged += UpdateStatus;
            UpdateStatus(this, new EventArgs());
            }
        public SpeciesListReaction(Match m, int fmtVer)
            : base(new[] { "", ""})
            {
            SetRegex(m, fmtVer, new MessageSource("CLR Constructor"), "p");
            }
        public SpeciesListReaction(ListType type)
            : base(new[] { "", ""})
            {
            this.SourceOrSink = type;
            UpdateStatus(this, new EventArgs());
            }

        public override void Revert()
            {
            SetRegex(OriginalMatch, _originalFmtVer, new MessageSource("Revert"), "p");
            HasChanged = false;
            UpdateStatus(this, new EventArgs());
            }

        /// <summary>
        /// Re-matches its own save text with the regex for the current format, so Revert restores
        /// this state. The format is stored too, because SetRegex reads a bare 'Source' differently
        /// under format 1.
        /// </summary>
        public override void Backup()
            {
            switch (SourceOrSink)
                {
                case ListType.Sink:
                    OriginalMatch = SinkRegex.Match(ToSaveString());
                    break;
                case ListType.Source:
                case ListType.SourceRecycle:
                case ListType.Recycle:
                    if (Program.SysCADVersion >= new Version(9, 3))
                        OriginalMatch = SourceRegex3.Match(ToSaveString());
                    else
                        OriginalMatch = SourceRegex1.Match(ToSaveString());
                    break;
                }
            this._originalFmtVer = SaveFormatVer;
            }

        /// <summary>
        /// Version 9.2 gives 1, exactly 9.3 gives 3, and anything later gives 4. This class only
        /// distinguishes format 1 from the rest.
        /// </summary>
        public int SaveFormatVer
            {
            get
                {
                if (Program.SysCADVersion < new Version(9, 3))
                    return 1;
                else if (Program.SysCADVersion == new Version(9, 3))
                    return 3;
                else
                    return 4;
                }
            }

        public override string ToString()
            {
            return SourceOrSinkString + ": " + SpeciesString;
            }

        /// <summary>
        /// Format 1 can only write 'Source', so Source, Recycle and SourceRecycle all collapse to
        /// it. Later formats write the enum name, or 'Source,Recycle' for SourceRecycle.
        /// </summary>
        public string SourceOrSinkString
            {
            get
                {
                switch (SourceOrSink)
                    {
                    case ListType.Source:
                    case ListType.Recycle:
                        if (SaveFormatVer == 1) return "Source";
                        return SourceOrSink + "";
                    case ListType.SourceRecycle:
                        if (SaveFormatVer == 1) return "Source";
                        return "Source,Recycle";
                    case ListType.Sink:
                        return "Sink";
                    default:
                        throw new Exception("Unexpected code flow.");
                    }
                }
            }

        /// <summary>
        /// For reaction 2 with comment 'c', enabled, Source, format 4 and species A and B, this
        /// gives a ';RC2: c' line followed by 'SourceList: Source A, B' and a line break. When
        /// disabled, ';Enabled=False' lands on the next line; the regexes' \s* and IgnoreCase still
        /// match it.
        /// </summary>
        public string ToSaveString()
            {
            return OpeningString + SpeciesString + "\r\n" + ClosingString;
            }
        public string OpeningString
            {
            get
                {
                StringBuilder opens = new StringBuilder();
                opens.AppendLine(";RC" + ReactionNumber + ": " + Comment);
                if (!Enabled)
                    opens.Append(";");

                if (SourceOrSink != ListType.Sink && SaveFormatVer > 1)
                    opens.Append("SourceList: " + SourceOrSinkString + " ");
                else
                    opens.Append(SourceOrSinkString + ":");

                return opens.ToString();
                }
            }
        public string ClosingString
            {
            get
                {
                if (!Enabled)
                    return ";Enabled=False";
                else
                    return "";
                }
            }

        /// <summary>
        /// Returns early if the text equals the current joined string. From version 9.3 on, water
        /// is dropped from the parsed list with one warning. The raw text keeps it, but the raw
        /// text is only used when parsing failed.
        /// </summary>
        public void SetString(string s, Action<string> warningFunc)
            {
            if (s == SpeciesString) return;
            _rawString = s;
            _cache = Species.FromCommaList(s, out _listOk);
            if (_listOk && Program.SysCADVersion >= new Version(9, 3))
                {
                if (_cache.Any(sp => sp.IsWater))
                    warningFunc("Cannot add water as source or sink.");
                _cache.RemoveAll(sp => sp.IsWater);
                }
            FireChanged();
            }

        /// <summary>
        /// Grey marks a disabled entry, red an invalid one, and the normal window colour a valid
        /// one. The second column shows ToString.
        /// </summary>
        public override void UpdateStatus(object sender, EventArgs e)
            {
            base.UpdateStatus(sender, e);

            LVI.ForeColor = Enabled ? (Status == RxnStatuses.OK ? SystemColors.WindowText : Color.Red) : Color.Gray;
            LVI.SubItems[1].Text = ToString();
            return;
            }


        /// <summary>
        /// Duplicates are ignored. When the text is unparsed, the symbol is also appended to the
        /// raw text after trailing separators are trimmed, so 'A, B,' plus C gives 'A, B, C'.
        /// </summary>
        public void AddSpecies(Species c)
            {
            if (SpeciesList.Contains(c))
                return;

            SpeciesList.Add(c);
            if (!_listOk)
                {
                if (!String.IsNullOrEmpty(_rawString.Trim()))
                    _rawString = _rawString.TrimEnd('\r', '\n', ',', ' ') + ", " + c.Symbol;
                else
                    _rawString = c.Symbol;
                }
            FireChanged();
            }
        /// <summary>
        /// Removes every occurrence from the list. With invalid text, it also drops each raw entry
        /// whose trimmed text equals the symbol, then joins the rest, trimmed, with ", ".
        /// </summary>
        public void RemoveSpecies(Species c)
            {
            if (!SpeciesList.Contains(c))
                return;

            while (SpeciesList.Contains(c))
                SpeciesList.Remove(c);

            if (!_listOk)
                {
                // The raw text is split on commas and line breaks so each entry can be compared.
                // 'A, X,\r\nB' with X removed becomes 'A, B'.
                List<string> speciesParts = new List<string>(_rawString.Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Trim()));
                for (int i = speciesParts.Count - 1; i >= 0; i--)
                    {
                    if (speciesParts[i].Trim() == c.Symbol)
                        speciesParts.RemoveAt(i);
                    }
                StringBuilder sb = new StringBuilder(speciesParts.Count);
                for (int i = 0; i < speciesParts.Count; i++)
                    {
                    if (i < speciesParts.Count - 1)
                        {
                        sb.Append(speciesParts[i] + ", ");
                        }
                    else
                        {
                        sb.Append(speciesParts[i]);
                        }
                    }
                _rawString = sb.ToString();
                }
            FireChanged();
            }

        /// <summary>
        /// Loads all state from a match. Under format 1 a bare 'Source' means SourceRecycle; in
        /// later formats it means Source only. The regexes capture only these four spellings, in
        /// any case, so the lookup succeeds for their matches.
        /// </summary>
        internal void SetRegex(Match m, int fmtVer, MessageSource source, string caller)
            {
            OriginalMatch = m;
            _originalFmtVer = fmtVer;
            Enabled = !m.Groups["Disabled"].Success;
            if (m.Groups["Comment"].Success)
                Comment = m.Groups["Comment"].Value;


            Dictionary<string, ListType> dict = new Dictionary<string, ListType>();
            dict["source"] = fmtVer == 1 ? ListType.SourceRecycle : ListType.Source;
            dict["recycle"] = ListType.Recycle;
            dict["source,recycle"] = ListType.SourceRecycle;
            dict["sink"] = ListType.Sink;
            SourceOrSink = dict[m.Groups["Type"].Value.ToLowerInvariant()];

            SetString(m.Groups["Value"].Value, (string msg) =>
                {
                Program.Log.Message(msg, MessageType.Warning);
                });
            // Cleared after the setters above have run, so a freshly loaded entry is marked
            // unchanged.
            HasChanged = false;
            OriginalReactionNumber = -3;
            UpdateStatus(this, new EventArgs());
            }

        /// <summary>
        /// Copies by writing the save text and matching it again, so the clone gets the same
        /// comment, flag, type and species text. It is loaded under the current save format.
        /// </summary>
        internal SpeciesListReaction Clone(ListViewItem newLvi)
            {
            SpeciesListReaction result = new SpeciesListReaction(newLvi);
            Match m = null;
            switch (SourceOrSink)
                {
                case ListType.Sink:
                    m = SinkRegex.Match(ToSaveString());
                    break;
                case ListType.Source:
                case ListType.SourceRecycle:
                case ListType.Recycle:
                    if (Program.SysCADVersion >= new Version(9, 3))
                        m = SourceRegex3.Match(ToSaveString());
                    else
                        m = SourceRegex1.Match(ToSaveString());
                    break;
                }
            result.SetRegex(m, SaveFormatVer, new MessageSource("SpeciesListReaction.Clone"), "Clone");
            return result;
            }
        /// <summary>
        /// Applies the same rules as AddSpecies and SetString: no duplicates, and no water from
        /// version 9.3 on.
        /// </summary>
        internal bool CanAddSpecies(Species newSpecies)
            {
            if (this.SpeciesList.Contains(newSpecies))
                return false;
            if (newSpecies.IsWater && Program.SysCADVersion >= new Version(9, 3))
                return false;
            return true;
            }
        }
    }
