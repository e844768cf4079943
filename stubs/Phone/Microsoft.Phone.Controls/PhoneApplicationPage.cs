// Stands in for the phone's Microsoft.Phone.Controls.PhoneApplicationPage: application bar, orientation and the back key.
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        #region Fields
        private PageOrientation m_Orientation = PageOrientation.PortraitUp;
        #endregion

        #region Properties
        public IApplicationBar ApplicationBar { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;

        public Orientation Orientation
        {
            get { return m_Orientation; }
            // The value is dropped and the getter always gives PortraitUp, so OrientationChanged
            // never fires, unlike the phone, where the page follows the device within
            // SupportedOrientations.
            set { }
        }
        #endregion

        #region Events
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;
        #endregion

        #region Methods
        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void RaiseBackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
        #endregion
    }
}
