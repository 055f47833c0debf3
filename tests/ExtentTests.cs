/*
 * Tests the extent editor of the main window through its text box, type combo and per-type panels.
 * Each test starts from a fresh window whose reaction is CuO(s) + H2SO4(aq) -> CuSO4(aq) + H2O(l).
 * Lines are typed and committed with Enter, or panel fields are set. The rewritten line, the
 * selected type, the shown panel, the display label and the log are then compared. The tests also
 * cover round trips under a comma culture, dynamic-mode lines, unit conversion between panel and
 * stored values, and older version formats.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Reaction_Editor.Controls;
using Xunit;

namespace Reaction_Editor.Tests
{
    public class ExtentTests : TestBase
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own window and this
        /// reaction.
        /// </summary>
        public ExtentTests()
        {
            Open();
            SetReaction("CuO(s), H2SO4(aq)", "CuSO4(aq), H2O(l)");
        }

        /// <summary>
        /// The extent panel holds at most one control. Null means the current type has no panel.
        /// </summary>
        private Control Panel => Find<FlowLayoutPanel>("pnlExtent").Controls.Cast<Control>().SingleOrDefault();

        /// <summary>
        /// Only the text is set, so the value reaches the extent through the box's own change
        /// handling and no Enter is pressed.
        /// </summary>
        private void Type(string box, string text) => Find<TextBox>(box).Text = text;

        [Fact]
        public void ChoosingATypeConvertsTheExtentAndShowsItsPanel()
        {
            Assert.Equal("Extent : Fraction CuO(s) = 0", ExtentLine);
            Assert.IsType<CtrlExtentFractionReacted>(Panel);

            Type("_numExtentValue", "0.25");
            // The species and the 0.25 carry over to the ratio. The second species is empty, which
            // is why two spaces appear before '='.
            ChooseExtent(ExtentTypes.Ratio);
            Assert.IsType<CtrlExtentRatio>(Panel);
            Assert.Equal("Extent : msRatio CuO(s) :  = 0.25", ExtentLine);

            ChooseExtent(ExtentTypes.SpCalc);
            Assert.Null(Panel);
            Assert.StartsWith("Extent : SpCalc ", ExtentLine);

            ChooseExtent(ExtentTypes.AmountReacted);
            Assert.IsType<CtrlExtentAmtRctFinalFlow>(Panel);
            Assert.Equal("Extent : msFlow CuO(s) = 0", ExtentLine);
            // An amount-reacted extent offers only the two reactants. A final flow offers all four
            // species.
            Assert.Equal(new[] { "CuO(s)", "H2SO4(aq)" }, Find<ComboBox>("_comboExtentSpecie").Items.Cast<object>().Select(s => s.ToString()));
            ChooseExtent(ExtentTypes.FinalFlow);
            Assert.Equal(4, Find<ComboBox>("_comboExtentSpecie").Items.Count);
        }

        [Fact]
        public void AnExtentWithoutSpeciesFollowsTheFirstReactant()
        {
            ChooseExtent(ExtentTypes.FinalFrac);
            // H2O(l) survives the change of reaction below because it is still a product.
            Select(Find<ComboBox>("_comboExtentSpecie"), "H2O(l)");
            SetReaction("H2SO4(aq)", "CuSO4(aq), H2O(l)");
            Assert.Equal("Extent : msFinalFraction Total H2O(l) = 0", ExtentLine);

            ChooseExtent(ExtentTypes.Equilibrium);
            // A line with no species leaves the extent without one. After the reaction changes, it
            // takes the first reactant, CuO(s).
            TypeExtent("Extent : Fraction = 0.5");
            SetReaction("CuO(s)", "CuSO4(aq)");
            Assert.Equal("Extent : Fraction CuO(s) = 0.5", ExtentLine);
        }

        [Fact]
        public void EachPanelEditsItsExtent()
        {
            Type("_numExtentValue", "0.4");
            Assert.Equal("Extent : Fraction CuO(s) = 0.4", ExtentLine);

            ChooseExtent(ExtentTypes.Ratio);
            Select(Find<ComboBox>("_comboExtentSpecie2"), "H2O(l)");
            Select(Find<ComboBox>("_comboBasis"), Basis.Molar);
            Assert.Equal("Extent : mlRatio CuO(s) : H2O(l) = 0.4", ExtentLine);

            ChooseExtent(ExtentTypes.FinalConcIPhase);
            Select(Find<ComboBox>("_comboPhaseIn"), "aq");
            Type("_numTemperature", "300");
            Type("_numExtentValue", "2");
            Assert.Equal("Extent : msFinalConc CuO(s) in aq = 2 At 300", ExtentLine);

            ChooseExtent(ExtentTypes.FinalElemConc);
            Select(Find<ComboBox>("_comboExtentElem"), "Cu");
            Select(Find<ComboBox>("_comboPhaseAs"), "aq");
            Select(Find<ComboBox>("_comboBasis"), Basis.Molar);
            Assert.Equal("Extent : mlFinalElemConc Cu As aq In Liq = 2", ExtentLine);

            ChooseExtent(ExtentTypes.FinalFrac);
            Find<CheckBox>("_chkExtentOption").Checked = true;
            Type("_numExtentValue", "0.3");
            Assert.Equal("Extent : msFinalFraction Phase CuO(s) = 0.3", ExtentLine);

            ChooseExtent(ExtentTypes.FinalFlow);
            Type("_numExtentValue", "1800");
            // The panel works in kg/h and the line stores kg/s: 1800 / 3600 = 0.5.
            Assert.Equal("Extent : msFinalFlow CuO(s) = 0.5", ExtentLine);

            ChooseExtent(ExtentTypes.UserCalc);
            Select(Find<ComboBox>("_comboCalculation"), "TargetT");
            Type("_numExtentValue", "25");
            // The panel shows °C and the line stores kelvin: 25 + 273.15 = 298.15. The units label
            // confirms C.
            Assert.Equal("Extent : UserCalc TargetT = 298.15", ExtentLine);
            Assert.Equal("C", Find<Label>("_lblUnits").Text);

            ChooseExtent(ExtentTypes.SpModelProp);
            Select(Find<ComboBox>("_comboModel"), "Electrolyte");
            Select(Find<ComboBox>("_comboProperty"), "BoilingPoint");
            Type("_numExtentValue", "100");
            // 100 °C on the panel is stored as 373.15 K.
            Assert.Equal("Extent : SpModelProp Electrolyte BoilingPoint = 373.15", ExtentLine);
        }

        [Theory]
        [InlineData("Extent : Fraction CuO(s) = 0.5", ExtentTypes.FractionReacted)]
        [InlineData("Extent : Equilibrium 2", ExtentTypes.Equilibrium)]
        [InlineData("Extent : msRatio CuO(s) : H2O(l) = 2", ExtentTypes.Ratio)]
        [InlineData("Extent : mlFinalFraction Total CuO(s) = 0.3", ExtentTypes.FinalFrac)]
        [InlineData("Extent : msFinalConc CuO(s) in Liq  = 1.5", ExtentTypes.FinalConc)]
        [InlineData("Extent : mlFinalConc CuSO4(aq) in aq = 1.5 At 300", ExtentTypes.FinalConcIPhase)]
        [InlineData("Extent : msFinalElemConc Cu As aq In Liq = 3", ExtentTypes.FinalElemConc)]
        [InlineData("Extent : mlFlow CuO(s) = 0.5", ExtentTypes.AmountReacted)]
        [InlineData("Extent : msFinalFlow CuO(s) = 0.5", ExtentTypes.FinalFlow)]
        [InlineData("Extent : SpCalc Density as Qm in Composition = 2", ExtentTypes.SpCalc)]
        [InlineData("Extent : UserCalc TargetT = 298.15", ExtentTypes.UserCalc)]
        [InlineData("Extent : SpModelProp Electrolyte BoilingPoint = 373.15", ExtentTypes.SpModelProp)]
        public void EveryKindOfLineReadsBackIntoTheSameLineAndPanel(string line, ExtentTypes type)
        {
            TypeExtent(line);

            // Every line must be written back exactly as typed, select its type in the combo, and
            // log no error.
            Assert.Equal(line, ExtentLine);
            Assert.Equal(type, Find<ComboBox>("comboExtentType").SelectedItem);
            Assert.DoesNotContain(LogItems, i => i.ImageKey == "Error");

            // Reading the same line under a comma culture must give the same text, so parsing and
            // writing do not depend on the thread culture.
            InCommaCulture(() => TypeExtent(line));
            Assert.Equal(line, ExtentLine);
        }

        [Fact]
        public void InDynamicModeRateAndTimePeriodLinesReadAsDynamicExtents()
        {
            TypeExtent("Extent : Fraction CuO(s) Rate = 0.5 Stabilised");
            // Outside dynamic mode, the Rate suffix is dropped and the line reads as a plain
            // fraction.
            Assert.Equal("Extent : Fraction CuO(s) = 0.5", ExtentLine);

            Program.Dynamic = true;
            TypeExtent("Extent : Fraction CuO(s) Rate = 0.5 Stabilised");
            Assert.Equal("Extent : Fraction CuO(s) Rate = 0.5 Stabilised", ExtentLine);
            Assert.Equal(ExtentTypes.DynamicRate, Find<ComboBox>("comboExtentType").SelectedItem);

            // The lowercase "rate" is not recognised, so the line falls back to a plain fraction.
            TypeExtent("Extent : Fraction CuO(s) rate = 0.5 Stabilised");
            Assert.Equal("Extent : Fraction CuO(s) = 0.5", ExtentLine);

            TypeExtent("Extent : Fraction CuO(s) = 50% TimePeriod = 2");
            // The percentage is stored as a fraction: 50% becomes 0.5.
            Assert.Equal("Extent : Fraction CuO(s) = 0.5 TimePeriod = 2", ExtentLine);
            Assert.Equal(ExtentTypes.DynamicFraction, Find<ComboBox>("comboExtentType").SelectedItem);
        }

        [Fact]
        public void TheLabelShowsTheExtentInDisplayUnits()
        {
            TypeExtent("Extent : msFinalFlow CuO(s) = 0.5");
            // The stored 0.5 kg/s is shown as 0.5 × 3600 = 1800 kg/h.
            Assert.Equal("msFinalFlow CuO(s) = 1800 kg / h", Find<Label>("lblExtentDisplay").Text);

            TypeExtent("Extent : SpModelProp Electrolyte BoilingPoint = 373.15");
            Assert.Equal("SpModelProp Electrolyte BoilingPoint = 100 C", Find<Label>("lblExtentDisplay").Text);
        }

        [Fact]
        public void BadLinesAreLoggedAndLeaveTheExtent()
        {
            TypeExtent("Extent : Bogus 1");
            TypeExtent("Extent : Fraction Xyz = 0.5");
            // Three different failures: an unknown identifier, an unknown species, and a line
            // without the "Extent :" prefix. Each is logged in order, and the extent keeps its
            // starting value.
            TypeExtent("Fraction CuO(s) = 0.5");

            Assert.Equal("Extent : Fraction CuO(s) = 0", ExtentLine);
            var errors = LogItems.Where(i => i.ImageKey == "Error").Select(i => i.SubItems[1].Text);
            Assert.Equal(new[]
            {
                "Extent identifier 'Bogus' not recognised.",
                "Species Xyz not found in database.",
                "Unsupported extent token"
            }, errors);
        }

        [Fact]
        public void BelowVersion9_3_137FinalConcIsWrittenWithoutBasisOrPhase()
        {
            // 9.3 is below 9.3.137, so the line is written in the older form without basis or
            // phase.
            Program.SysCADVersion = new Version(9, 3);
            TypeExtent("Extent : mlFinalConc CuSO4(aq) in aq = 1.5 At 300");

            Assert.Equal("Extent : FinalConc CuSO4(aq) = 1.5 At 300", ExtentLine);
        }
    }
}
