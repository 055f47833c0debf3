/*
 * A reaction entry that holds a list of compounds marked as source, recycle, source plus recycle,
 * or sink, and converts it to and from save text. Parsing goes through SetRegex, which reads the
 * enabled state, comment, list type and compound text from a regex match; SetString then resolves
 * that text with Compound.FromCommaList. When every piece resolves, output is rebuilt from the
 * resolved compounds. Otherwise the raw text is kept and written back as typed. ToSaveString
 * writes format 1 or format 3 depending on Program.SysCADVersion, and Backup and Clone parse that
 * output again with the matching regex, so the writers and the regexes must stay in step.
 */
namespace Reaction_Editor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class CompoundListReaction : Reaction
    {
        public enum ListType
        {
            Source,
            SourceRecycle,
            Recycle,
            Sink
        }

        /// <summary>
        /// A clipboard format registered under this class's full type name.
        /// </summary>
        public static DataFormats.Format Format = DataFormats.GetFormat(typeof(CompoundListReaction).FullName);
        /// <summary>
        /// Format 1: an optional ";RCn:" comment line, then "Source:" and the compound text up to a
        /// ';' or a line end. A leading ';' marks the entry disabled and then requires a trailing
        /// ";Enabled=false", matched regardless of case.
        /// </summary>
        public static Regex SourceRegex1 = new Regex(@"(;RC(\d+|-):(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?(?<Type>Source)[^\S\r\n]*:(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// Format 3: "SourceList:" followed by Source, Recycle or "Source,Recycle", then at least
        /// one blank before the compounds. "Source" is tried first, but it fails on the comma that
        /// follows, so the longer alternative still matches.
        /// </summary>
        public static Regex SourceRegex3 = new Regex(@"(;RC(\d+|-):(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?SourceList:\s*(?<Type>Source|Recycle|Source,Recycle)[^\S\r\n]+(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// Sinks use the same shape in both formats.
        /// </summary>
        public static Regex SinkRegex = new Regex(@"(;RC(\d+|-):(?<Comment>[^\r\n]*))?(^|\r*\n)[^\S\r\n]*(?<Disabled>;)?(?<Type>Sink)[^\S\r\n]*:(?<Value>[^;\r\n]*)(?(Disabled)\s*;Enabled=false)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        private ListType _sourceOrSink;
        private List<Compound> _cache = new List<Compound>();
        /// <summary>
        /// False when some non-blank piece of the last text failed to resolve; in that state,
        /// _rawString is what gets shown and saved.
        /// </summary>
        private bool _listOk = true;
        private string _rawString = "";
        /// <summary>
        /// The format version of OriginalMatch. It decides whether a bare "Source" means Source or
        /// SourceRecycle when reverting.
        /// </summary>
        private int _originalFmtVer;

        protected override RxnStatuses Status
        {
            get
            {
                if (!_listOk)
                    return RxnStatuses.Invalid;
                return RxnStatuses.OK;
            }
        }

        public List<Compound> CompoundList { get { return _cache; } }

        /// <summary>
        /// The compound string as it would be written by Syscad. NOT the same as the raw string in non-saveable state.
        /// However, while possibly resulting in multiple lines the result is guaranteed to be nonempty as long as the compound list is nonempty.
        /// </summary>
        public string CompoundString
        {
            // In the valid state, the output is rebuilt as "A, B, C", so the input's spacing and
            // line breaks are normalised; an empty list gives "".
            get
            {
                if (_listOk)
                {
                    var builder = new StringBuilder(_cache.Count);
                    for (var i = 0; i < _cache.Count; i++)
                    {
                        if (i < _cache.Count - 1)
                            builder.Append(_cache[i] + ", ");
                        else
                            builder.Append(_cache[i]);
                    }
                    return builder.ToString();
                }
                return _rawString;
            }
        }
        public ListType SourceOrSink
        {
            get { return _sourceOrSink; }
            // Change is fired only when the value actually differs.
            set
            {
                if (_sourceOrSink == value)
                    return;
                _sourceOrSink = value;
                FireChanged();
            }
        }

        public override Reaction RevertReaction
        {
            get
            {
                // Builds a fresh instance from the stored match and leaves this one untouched.
                return new CompoundListReaction(OriginalMatch, _originalFmtVer);
            }
        }

        /// <summary>
        /// This is the only constructor that hooks NowChanged, so that the row's colour and text
        /// follow later edits; it then paints the row once.
        /// </summary>
        public CompoundListReaction(ListViewItem lvi)
            : base(new[] { "", "" })
        {
            LVI = lvi;
            NowChanged += UpdateStatus;
            UpdateStatus(this, new EventArgs());
        }

        public CompoundListReaction(Match m, int fmtVer)
            : base(new[] { "", "" })
        {
            SetRegex(m, fmtVer, new MessageSource("CLR Constructor"), "p");
        }

        public CompoundListReaction(ListType type)
            : base(new[] { "", "" })
        {
            SourceOrSink = type;
            UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// Revert to the original regex
        /// </summary>
        public override void Revert()
        {
            // Relies on OriginalMatch having been set by Backup, the Match constructor or Clone.
            SetRegex(OriginalMatch, _originalFmtVer, new MessageSource("Revert"), "p");
            HasChanged = false;
            UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// Call only once!
        /// </summary>
        public override void Backup()
        {
            // Renders the current state to save text and parses it back with the current format's
            // regex, so the stored match mirrors the state at this moment.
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
            _originalFmtVer = SaveFormatVer;
        }

        public int SaveFormatVer
        {
            get
            {
                // Format 3 is used for SysCAD 9.3 and later, and format 1 before that.
                if (Program.SysCADVersion >= new Version(9, 3))
                    return 3;
                else
                    return 1;
            }
        }

        public override string ToString()
        {
            return SourceOrSinkString + ": " + CompoundString;
        }

        public string SourceOrSinkString
        {
            get
            {
                switch (SourceOrSink)
                {
                    case ListType.Sink:
                        return "Sink";
                    case ListType.Source:
                    case ListType.Recycle:
                        // Format 1 writes every source kind as "Source", which SetRegex reads back
                        // as SourceRecycle; a Recycle list saved in format 1 therefore reloads as
                        // SourceRecycle.
                        if (SaveFormatVer == 1)
                            return "Source";
                        else
                            return SourceOrSink.ToString();

                    case ListType.SourceRecycle:
                        if (SaveFormatVer == 1)
                            return "Source";
                        else
                            return "Source,Recycle";
                    default:
                        // Reached only for a value outside the four enum members.
                        throw new Exception("Unexpected code flow.");
                }
            }
        }

        public string ToSaveString()
        {
            // For example, an enabled format 3 source with number 2, comment "x" and compounds H2O
            // and CO2 gives ";RC2: x", a line break, "SourceList: Source H2O, CO2" and then
            // "\r\n".
            return OpeningString + CompoundString + "\r\n" + ClosingString;
        }

        public string OpeningString
        {
            get
            {
                var retString = new StringBuilder();
                retString.AppendLine(";RC" + ReactionNumber + ": " + Comment);
                // A disabled entry gets a ';' before its type and ";Enabled=False" after it; the
                // regexes need both parts to treat it as disabled.
                if (!Enabled)
                    retString.Append(";");
                // Sinks and format 1 use "Type:". Format 3 sources end with a blank, which
                // satisfies SourceRegex3's required whitespace.
                if (SourceOrSink == ListType.Sink || SaveFormatVer == 1)
                    retString.Append(SourceOrSinkString + ":");
                else
                    retString.Append("SourceList: " + SourceOrSinkString + " ");
                return retString.ToString();
            }
        }
        public string ClosingString
        {
            get
            {
                if (!Enabled)
                    return ";Enabled=False";
                return "";
            }
        }

        public void SetString(string s)
        {
            // Setting the normalised text back is a no-op, so it does not fire a change.
            if (s == CompoundString)
                return;

            // For example, "H2O, Foo" leaves the cache as [H2O] with _listOk false, and
            // CompoundString still returns "H2O, Foo".
            _rawString = s;
            _cache = Compound.FromCommaList(s, out _listOk);
            FireChanged();
        }

        public override void UpdateStatus(object sender, EventArgs e)
        {
            base.UpdateStatus(sender, e);
            // Grey when disabled, red when invalid, and normal text otherwise. Sub-item 1 shows
            // ToString, such as "Sink: H2O, CO2", so the row needs at least two sub-items.
            LVI.ForeColor = (Enabled)
                ? (Status == RxnStatuses.OK)
                    ? SystemColors.WindowText
                    : Color.Red
                : Color.Gray;
            LVI.SubItems[1].Text = ToString();
        }

        public void AddCompound(Compound c)
        {
            // Duplicates are ignored. In the valid state only the cache needs updating, because
            // CompoundString is rebuilt from it.
            if (_cache.Contains(c))
                return;
            _cache.Add(c);
            if (!_listOk) //_cache and _rawString should always match if _listOk, but this could happen if the user was dragging stuff in bad list order.
                if (!string.IsNullOrEmpty(_rawString.Trim()))
                    _rawString = _rawString.TrimEnd('\r', '\n', ',', ' ') + ", " + c.Symbol;
                else
                    _rawString = c.Symbol;
            FireChanged();
        }
        public void RemoveCompound(Compound c)
        {
            if(!_cache.Contains(c))
                return;
            // Removes every occurrence, since text such as "A, A" can put one compound in the
            // cache twice.
            while (_cache.Contains(c))
                _cache.Remove(c);
            if (!_listOk)//_cache and _rawString should always match if _listOk
            {
                // The raw text is split on commas and line breaks, matching trimmed pieces are
                // dropped, and the rest is joined with ", ". For example, removing H2O from "Foo,
                // H2O\nCO2" gives "Foo, CO2".
                var rawlist = new List<string>(_rawString.Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                for (var i = rawlist.Count - 1; i >= 0; i--)
                {
                    if (rawlist[i].Trim() == c.Symbol)
                        rawlist.RemoveAt(i);
                }
                var newraw = new StringBuilder(rawlist.Count);
                for (var i = 0; i < rawlist.Count; i++)
                {
                    if (i < rawlist.Count - 1)
                        newraw.Append(rawlist[i] + ", ");
                    else
                        newraw.Append(rawlist[i]);
                }
                _rawString = newraw.ToString();
            }
            FireChanged();
        }

        internal void SetRegex(Match m, int fmtVer, MessageSource source, string caller)
        {
            OriginalMatch = m;
            _originalFmtVer = fmtVer;
            Enabled = !m.Groups["Disabled"].Success;
            if (m.Groups["Comment"].Success)
                Comment = m.Groups["Comment"].Value;
            var conv = new Dictionary<string, ListType>();
            // In format 1, a bare "Source" stands for both source and recycle.
            conv["source"] = (fmtVer == 1) ? ListType.SourceRecycle : ListType.Source;
            conv["recycle"] = ListType.Recycle;
            conv["source,recycle"] = ListType.SourceRecycle;
            conv["sink"] = ListType.Sink;
            // The regexes ignore case, so the type is lower-cased before the lookup; "SOURCE" maps
            // the same as "Source".
            SourceOrSink = conv[m.Groups["Type"].Value.ToLowerInvariant()];
            SetString(m.Groups["Value"].Value);
            // Cleared after SetString, because SetString fires a change.
            HasChanged = false;
            OriginalReactionNumber = -3;
			UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// Copies by going through save text with the current format's regex, so the copy gets the
        /// same type, enabled state, comment and compound text. Its OriginalMatch comes from this
        /// text, not from this instance's original.
        /// </summary>
        internal CompoundListReaction Clone(ListViewItem newLvi)
        {
            var returnValue = new CompoundListReaction(newLvi);
            Match m=null;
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

            returnValue.SetRegex(m, SaveFormatVer, new MessageSource("CompoundListReaction.Clone"), "Clone");

            return returnValue;
        }
    }
}
