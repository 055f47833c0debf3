/*
 * Checks that Number and Fraction arithmetic stays exact, how conversion families are found, added
 * and cleared, and that a handler wrapped by StringShim.Create runs in the domain that made it,
 * even when it is called from another AppDomain.
 */
using System;
using System.Collections.Generic;
using Mehroz;
using Xunit;

namespace Reaction_Editor.Tests
{
    public class NumberTests
    {
        [Fact]
        public void FractionsStayExactAndMixWithDoublesAsDoubles()
        {
            // 1/3 + 1/6 = 2/6 + 1/6 = 3/6, which reduces to 1/2, and the sum stays a Fraction
            // rather than a double.
            Number sum = Number.Parse("1/3") + Number.Parse("1/6");
            Assert.Equal(typeof(Fraction), sum.StorageType);
            Assert.True(sum == Number.Parse("1/2"));
            Assert.Equal("1/2", (Number.Parse("2") * Number.Parse("1/4")).ToString());
            // 6/4 × 2 = 12/4 = 3, and a whole result prints without a denominator.
            Assert.Equal("3", (Number.Parse("6/4") * Number.Parse("2")).ToString());
            // -7/2 = -3.5 and -3.5 − (-1)·2 = -1.5, so the remainder keeps the dividend's sign:
            // -3/2.
            Assert.Equal("-3/2", (Number.Parse("-7/2") % Number.Parse("2")).ToString());

            // Mixing a fraction with a decimal gives a double: 0.5 + 0.25 = 0.75.
            Number mixed = Number.Parse("1/2") + Number.Parse("0.25");
            Assert.Equal(typeof(double), mixed.StorageType);
            Assert.Equal(0.75, (double)mixed);
            Assert.True(Number.Parse("1/3") < Number.Parse("0.5"));
            Assert.True(Number.Parse("2/3") > Number.Parse("1/2"));
        }

        [Fact]
        public void ZeroDenominatorsGiveInfinitiesAndNaN()
        {
            Assert.True(Number.Parse("1/0").IsPositiveInfinity());
            Assert.True(Number.Parse("-3/0").IsNegativeInfinity());
            Assert.True(Number.Parse("0/0").IsNan());
            Assert.True((Number.Parse("1/0") + Number.Parse("1/0")).IsPositiveInfinity());
            // Infinity times zero gives NaN, as it does in double arithmetic.
            Assert.True((Number.Parse("1/0") * Number.Parse("0")).IsNan());
            Assert.True((Number.Parse("1/2") / Number.Parse("0")).IsPositiveInfinity());
            // NaN compares unequal even to itself.
            Assert.False(Number.Parse("0/0") == Number.Parse("0/0"));
            Assert.Equal(double.PositiveInfinity.ToString(), Number.Parse("2/0").ToString());
        }

        [Fact]
        public void MalformedTextAndUncomparableValuesAreRefused()
        {
            Number n;
            // Text with two slashes or with non-numeric parts is refused, while spaces around the
            // sign, numerator and denominator are allowed.
            Assert.False(Number.TryParse("1/2/3", out n));
            Assert.False(Number.TryParse("a/b", out n));
            Assert.Equal("-1/3", Number.Parse(" -1 / 3 ").ToString());
            Assert.Throws<FormatException>(() => Number.Parse("x"));

            var e = Assert.Throws<ArgumentException>(() => new Fraction(1).CompareTo("1"));
            Assert.Equal("CompareTo: Must be convertible to Fraction", e.Message);
        }
    }

    public class ConversionFamilyTests
    {
        [Fact]
        public void FamiliesAreFoundOrAddedAndMismatchedUnitsRefused()
        {
            // T is still there after a clear, so it is held from the start; asking for it with 'k'
            // returns it, and 300 shows as 300 − 273.15 = 26.85.
            ConversionFamily.ClearCnvList();
            var t = ConversionFamily.GetFamily("T", "k");
            Assert.Equal(26.85, t.GetValueForDisplay(300), 10);
            Assert.Equal(300, t.GetValueForStorage(t.GetValueForDisplay(300)), 10);
            // Asking for an existing family with other units throws instead of returning it.
            Assert.Throws<InvalidOperationException>(() => ConversionFamily.GetFamily("T", "C"));

            // An unknown family is added with the given display units, the next request returns
            // the same object, and its values pass through unchanged.
            var added = ConversionFamily.GetFamily("Frac", "%");
            Assert.Same(added, ConversionFamily.GetFamily("Frac", "%"));
            Assert.Equal("%", added.DisplayUnits);
            Assert.Equal(0.3, added.GetValueForDisplay(0.3));

            // Clearing drops families added since, here Frac, but keeps T as the same object.
            ConversionFamily.ClearCnvList();
            Assert.False(ConversionFamily.LoadedFamiles.ContainsKey("Frac"));
            Assert.Same(t, ConversionFamily.LoadedFamiles["T"]);
        }
    }

    public class StringShimTests
    {
        public class Caller : MarshalByRefObject
        {
            public string Call(StringHandler handler)
            {
                handler("dir", new[] { "a", "b" });
                return AppDomain.CurrentDomain.FriendlyName;
            }
        }

        [Fact]
        public void TheHandlerRunsThroughTheShimAlsoFromAnotherAppDomain()
        {
            var calls = new List<string>();
            StringHandler shim = StringShim.Create((dir, args) => calls.Add(AppDomain.CurrentDomain.FriendlyName + ":" + dir + ":" + string.Join(",", args)));

            shim("here", new[] { "x" });
            var domain = AppDomain.CreateDomain("Other", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var caller = (Caller)domain.CreateInstanceAndUnwrap(typeof(Caller).Assembly.FullName, typeof(Caller).FullName);
                // Caller runs in 'Other', yet both recorded calls carry the home domain's name, so
                // each call reaches the handler in the domain that created the shim.
                Assert.Equal("Other", caller.Call(shim));
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            string home = AppDomain.CurrentDomain.FriendlyName;
            Assert.Equal(new[] { home + ":here:x", home + ":dir:a,b" }, calls);
        }
    }
}
