using System.Collections.Generic;

namespace Reaction_Editor
{
    /// <summary>
    /// A species model of the database and the properties an extent may set for it.
    /// </summary>
    public class SpModel
    {
        public static Dictionary<string, SpModel> LoadedModels = new Dictionary<string, SpModel>();

        public string Name { get; set; }
        public Dictionary<string, Property> AvailableProps { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public class Property
        {
            public string Name { get; set; }
            public ConversionFamily Cnv { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
