/*
 * Groups the EditPattern form's Color settings into one value-type struct with one public field
 * per name.
 */
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace Detail_Motion
{
    public partial class EditPattern : Form
    {
        /// <summary>
        /// Assigning this struct copies all its Color fields.
        /// </summary>
        public struct CompornetColor
        {
            /// <summary>
            /// Fields left unset hold default(Color), which equals Color.Empty.
            /// </summary>
            public Color t_Label, p_Ope_message, tx_receiv_notifi, labelXX;
            public Color t_pulses, t_TopSpeed, t_LowSpeed, t_AccTime, t_DecTime, tx_st_push;
            public Color tx_jmp_times, tx_notify, cm_jmp_to, cm_ope_port, cm_st_port;
        }
    }
}
