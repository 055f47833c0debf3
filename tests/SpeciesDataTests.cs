/*
 * Checks what loading the species database puts into each shared list, how the charge-balance and
 * simulator-version settings change that, and that a file without a species section, or an unload,
 * leaves the lists empty.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Reaction_Editor.Tests
{
    public class SpeciesDataTests : TestBase
    {
        [Fact]
        public void TheDatabaseIsReadIntoEveryList()
        {
            Open();

            var hemihydrate = Species.SpeciesList["CuSO4.1/2H2O(s)"];
            Assert.Equal(Phases.Solid, hemihydrate.Phase);
            Assert.Same(IPhase.PhaseList["s"], hemihydrate.IPhase);
            Assert.Equal("Solids", hemihydrate.Annotation);
            Assert.Equal("Gases", Species.SpeciesList["CO2(g)"].Annotation);
            // The formula CuSO4.1/2H2O holds 4 + 1/2 = 9/2 oxygens, kept as an exact fraction.
            var oxygen = hemihydrate.Elements[Element.ElementList["O"]];
            Assert.Equal(typeof(Mehroz.Fraction), oxygen.StorageType);
            Assert.Equal("9/2", oxygen.ToString());
            // A neutral species gets no charge entry, while Cu++ gets a charge of 2.
            Assert.False(hemihydrate.Elements.ContainsKey(Element.ChargeElement));
            Assert.Equal("2", Species.SpeciesList["Cu++(aq)"].Elements[Element.ChargeElement].ToString());

            Assert.Equal(Phases.Gas, IPhase.PhaseList["g"].Phase);
            Assert.Same(IPhase.Liquid, IPhase.PhaseList["Liq"]);
            Assert.Equal(ViewType.Value | ViewType.Source, SpCalculation.LoadedCalcs["density"].AllowedViewTypes);
            Assert.Equal(new[] { "Qm", "QKgMl" }, SpCalculation.LoadedCalcs["Density"].AllowedViews.Select(v => v.Symbol));
            Assert.Equal("C", UserCalculation.LoadedCalcs["TargetT"].Cnv.DisplayUnits);
            Assert.Equal("%", UserCalculation.LoadedCalcs["SolidsFraction"].Cnv.DisplayUnits);
            Assert.Equal(new[] { "BoilingPoint", "IonicStrength" }, SpModel.LoadedModels["Electrolyte"].AvailableProps.Keys);
            // The unknown element Zz is logged once and still added, with atomic number -1.
            Assert.Single(Log, m => m.StartsWith("Element 'Zz' not found"));
            Assert.Equal(-1, Element.ElementList["Zz"].AtomicNo);
        }

        [Fact]
        public void WithoutChargeBalanceTheChargeIsLeftOut()
        {
            // This is set before Open so that the load reads species without their charge.
            Program.EnforceChargeBalance = false;
            Open();

            Assert.Equal(new[] { "Cu" }, Species.SpeciesList["Cu++(aq)"].Elements.Keys.Select(e => e.Symbol));
        }

        [Fact]
        public void BelowVersion9_3_137OnlyElementsAndSpeciesAreRead()
        {
            // Before 9.3.137 the default name is speciedata.ini, so the file is named here; the
            // load message then has no phase count, and phases, views and models stay empty.
            Program.SysCADVersion = new Version(9, 2);
            Assert.Equal("speciedata.ini", SpeciesData.DefaultSpecieDBName);
            Open("speciesdata.ini");

            Assert.Contains("5 Elements and 11 Species loaded.", Log);
            Assert.Equal(new[] { "Liq" }, IPhase.PhaseList.Keys);
            Assert.Null(Species.SpeciesList["CuO(s)"].IPhase);
            Assert.Empty(CalcView.LoadedViews);
            Assert.Empty(SpModel.LoadedModels);
        }

        [Fact]
        public void AFileWithoutSpeciesIsRefused()
        {
            string file = Path.GetTempFileName();
            // Elements alone are not enough: the only log line is the missing-section message, and
            // no species are loaded.
            File.WriteAllText(file, "[Elements]\r\nE1=H,1,1.008\r\n");
            Open(file);

            Assert.Equal("[Species] token not found in database file", Log.Single());
            Assert.Empty(Species.SpeciesList);
        }

        [Fact]
        public void UnloadDatabaseEmptiesEveryList()
        {
            Open();
            SpeciesData.UnloadDatabase();

            Assert.Empty(Species.SpeciesList);
            Assert.Empty(Element.ElementList);
            Assert.Equal(new[] { IPhase.Liquid }, IPhase.PhaseList.Values);
            Assert.Empty(UserCalculation.LoadedCalcs);
            Assert.Empty(SpCalculation.LoadedCalcs);
            Assert.Empty(CalcView.LoadedViews);
            Assert.Empty(SpModel.LoadedModels);
            // No Frac family is left after an unload, and the phase list holds only Liquid again.
            Assert.False(ConversionFamily.LoadedFamiles.ContainsKey("Frac"));
        }
    }
}
