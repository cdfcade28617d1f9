/*
 * The program's start: it starts the server on its data file, loads the server's entities into
 * EntityManager and runs the main window.
 */
using System;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.Server;

namespace Brarovo.UI
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ConnectToServer(args.Length > 0 ? args[0] : null);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Starts the server on the data file (its own one when null), points the client at it and
        /// loads its entities.
        /// </summary>
        public static StubServer ConnectToServer(string dataFile)
        {
            var server = new StubServer(dataFile);
            ServiceClientFactory.Connect(server, server, server, server);
            EntityManager.INSTANCE.Load(server.Entities);
            CompanySetup.CurrentUserDepartmentIds.Clear();
            foreach (var id in server.CurrentUserDepartmentIds)
                CompanySetup.CurrentUserDepartmentIds.Add(id);
            return server;
        }
    }
}
