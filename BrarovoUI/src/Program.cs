// The program's start: the server on its data file, its entities in EntityManager, the main window.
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

        /// <summary>Starts the server on the data file (its own one when null) and connects the client.</summary>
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
