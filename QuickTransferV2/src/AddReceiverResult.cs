/*
 * Numbered outcomes for an attempt to add a receiver: success, list full, or already present.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;


namespace QuickTransferV2
{
    public enum AddReceiverResult
    {
        RESULT_OK = 1,
        RESULT_Full = 2,
        RESULT_Exists = 3
    };
}
