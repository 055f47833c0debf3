using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Reaction_Editor.DataStructures
{
    /// <summary>
    /// The reaction being edited: its reactants, its products and its extent. The extent and
    /// ReactionExtent.Owner set each other, so either side may be assigned.
    /// </summary>
    public class SimpleReaction
    {
        private ReactionExtent _extentInfo;
        private List<Species> _reactants = new List<Species>();
        private List<Species> _products = new List<Species>();

        /// <summary>
        /// Raised when the reactants or products change.
        /// </summary>
        public event EventHandler Changed;

        public ReactionExtent ExtentInfo
        {
            get { return _extentInfo; }
            set
            {
                if (_extentInfo == value) return;
                // The old extent is detached while the field is empty, so its Owner setter, which
                // clears this property again, finds nothing left to clear.
                var old = _extentInfo;
                _extentInfo = null;
                if (old != null) old.Owner = null;
                _extentInfo = value;
                if (value != null) value.Owner = this;
            }
        }

        public List<Species> ReactantSpecies
        {
            get { return _reactants; }
            set
            {
                _reactants = value ?? new List<Species>();
                Changed?.Invoke(this, new EventArgs());
            }
        }

        public List<Species> ProductSpecies
        {
            get { return _products; }
            set
            {
                _products = value ?? new List<Species>();
                Changed?.Invoke(this, new EventArgs());
            }
        }

        public IEnumerable<Species> ReactionSpecies => _reactants.Union(_products);

        public Species FirstReactant => _reactants.FirstOrDefault();

        /// <summary>
        /// Setting a type turns the extent into the class that holds that type, through that
        /// class's constructor from an original, so what both kinds share carries over.
        /// </summary>
        public ExtentTypes ExtentType
        {
            get { return _extentInfo?.Type ?? ExtentTypes.FractionReacted; }
            set
            {
                if (_extentInfo != null && _extentInfo.Type == value) return;
                Type holder = typeof(ReactionExtent).Assembly.GetTypes().FirstOrDefault(t =>
                    t.GetCustomAttributes(typeof(ExtentHolderAttribute), false).Cast<ExtentHolderAttribute>().Any(a => a.Types.Contains(value)));
                if (holder == null)
                {
                    Type mapped;
                    if (ReactionExtent.ExtentTypeMap.TryGetValue(value, out mapped) && typeof(ReactionExtent).IsAssignableFrom(mapped))
                        holder = mapped;
                    else
                        throw new ReactionEditorException("No extent class holds extent type " + value + ".");
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                ConstructorInfo withType = holder.GetConstructor(flags, null, new[] { typeof(ReactionExtent), typeof(ExtentTypes) }, null);
                ReactionExtent extent = withType != null
                    ? (ReactionExtent)withType.Invoke(new object[] { _extentInfo, value })
                    : (ReactionExtent)holder.GetConstructor(flags, null, new[] { typeof(ReactionExtent) }, null).Invoke(new object[] { _extentInfo });
                ExtentInfo = extent;
            }
        }
    }
}
