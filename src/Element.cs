/*
 * Keeps a process-wide registry of elements keyed by symbol. It also offers a lazily created
 * charge pseudo-element and an add method whose handling of duplicates depends on a static switch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Reaction_Editor
    {
    public class Element
        {
        public static Dictionary<string, Element> ElementList = new Dictionary<string, Element>();

        static string _chargeElementSymbol = "Electric Charge";
        /// <summary>
        /// Created on first access with atomic number -1 and mass 0, then served from ElementList
        /// like any other entry, so the key 'Electric Charge' is taken in the shared registry.
        /// </summary>
        public static Element ChargeElement
            {
            get
                {
                if (!Element.ElementList.ContainsKey(_chargeElementSymbol))
                    {
                    Element.ElementList.Add(_chargeElementSymbol, new Element(_chargeElementSymbol, -1, 0));
                    }
                return Element.ElementList[_chargeElementSymbol];
                }
            }

        public static bool SilentAddFail = true;
        /// <summary>
        /// Dictionary.Add throws on a duplicate or null symbol. While SilentAddFail is true, which
        /// is its initial value, that exception becomes a false return; otherwise it propagates to
        /// the caller.
        /// </summary>
        public static bool AddElement(Element e)
            {
            try
                {
                Element.ElementList.Add(e.Symbol, e);
                return true;
                }
            catch (Exception)
                {
                if (SilentAddFail) return false;
                throw;
                }
            }

        public override string ToString()
            {
            return Symbol;
            }

        public Element()
            {
            }
        /// <summary>
        /// Name starts out equal to the symbol.
        /// </summary>
        public Element(string symbol, int atmoicNo, double atomicMass)
            {
            this.Name = this.Symbol = symbol;
            this.AtomicMass = atomicMass;
            this.AtomicNo = atmoicNo;
            }

        public string Symbol { get; set; }
        public string Name { get; set; }
        public int AtomicNo { get; set; }
        public double AtomicMass { get; set; }
        }
    }
