/*
 * Sets up the tab that shows a profit-and-loss report. CreateControl makes a PandLReport. LoadData
 * focuses the report, then fills it with the parameterless SetData or with the from/to range given
 * when the tab was built.
 */
using System;
using System.Windows.Forms;
using Brarovo.Framework.UI.Common;

namespace Brarovo.UI
{
    public class PandLReportTab : BaseTabPage
    {
        public PandLReportTab( string baseName ) : base( baseName )
        {
            tabHelpIndex = 602;
        }

        /// <summary>
        /// This runs the one-argument constructor first, so the help index is still set. Clearing
        /// isNew makes LoadData pass the stored dates.
        /// </summary>
        public PandLReportTab( string baseName, DateTime from, DateTime to ) : this( baseName )
        {
            isNew = false;
            this.from = from;
            this.to = to;
        }

        public override UserControl CreateControl()
        {
            return new PandLReport();
        }

        public override bool LoadData( UserControl control )
        {
            var report = (PandLReport)control;
            report.SetFocus();            

            // With the one-argument constructor, isNew stays true, so from and to keep their
            // defaults and are not read.
            if( isNew )
                return report.SetData();
            return report.SetData( from, to );
        }

        public override string GetTabPageName()
        {
            return TabBaseName;
        }

        public override string GetTabPageId()
        {
            return Id;
        }

        public const string Id = "pandLReport";

        private readonly DateTime from;
        private readonly DateTime to;
        private readonly bool isNew = true;
    }
}
