using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Reaction_Editor.Properties;

namespace Reaction_Editor
{
    static class Program
    {
        /// <summary>
        /// The main window's log.
        /// </summary>
        public static ListLog Log;

        /// <summary>
        /// The log's icons, keyed by the message type names ListLog uses.
        /// </summary>
        public static ImageList Images;

        /// <summary>
        /// The simulator version whose files are read and written; it decides the database's
        /// default name, what of it is read, and the form of source lists and extents.
        /// </summary>
        public static Version SysCADVersion = new Version(9, 3, 137);

        /// <summary>
        /// In dynamic mode, fractions with a Rate or TimePeriod read as dynamic extents.
        /// </summary>
        public static bool Dynamic = false;

        /// <summary>
        /// When on, a species' default charge is kept as one of its elements.
        /// </summary>
        public static bool EnforceChargeBalance = true;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(Start(args));
        }

        /// <summary>
        /// Reads the settings, makes the window and its log, and opens the species database named
        /// by the first argument, else the default one in the current folder.
        /// </summary>
        internal static FrmReaction Start(string[] args)
        {
            var settings = ConfigurationManager.AppSettings;
            if (settings["SimulatorVersion"] != null) SysCADVersion = new Version(settings["SimulatorVersion"]);
            if (settings["Dynamic"] != null) Dynamic = bool.Parse(settings["Dynamic"]);
            if (settings["EnforceChargeBalance"] != null) EnforceChargeBalance = bool.Parse(settings["EnforceChargeBalance"]);

            if (Images == null)
            {
                Images = new ImageList();
                Images.Images.Add("Error", Resources.Critical);
                Images.Images.Add("Info", Resources.Information);
                Images.Images.Add("Warning", Resources.Warning1);
            }

            var frm = new FrmReaction();
            string database = args.Length > 0 ? args[0] : SpeciesData.DefaultSpecieDBName;
            SpeciesData.UnloadDatabase();
            if (File.Exists(database))
                SpeciesData.OpenSpecieDB(database, Log);
            else
                Log.Message("Species database '" + Path.GetFullPath(database) + "' not found.", MessageType.Error);
            return frm;
        }
    }
}
