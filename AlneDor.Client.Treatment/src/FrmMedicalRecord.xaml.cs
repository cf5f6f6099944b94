/*
 * Shows the lines of a per-patient .mem text file kept on the server under MedicalRecord and
 * reports the user's choice back to the owning FrmElectRecords. Each read first downloads the
 * server copy and overwrites the local file under .\Emr, so the list starts from the server text.
 * Deleting a line writes the filtered text locally and passes it to the parent's
 * m_FrmConsentDisplay. Picking a line records it, removes the control and calls the parent's
 * OpenEmrFile.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using System.IO;
using System.Text;
using System.ComponentModel;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    public partial class FrmMedicalRecord : UserControl
    {
        private FrmElectRecords m_pFrmElectRecords = null;
        /// <summary>
        /// Set only by a double-click and read through GetClick; str holds the chosen line for
        /// GetSelect.
        /// </summary>
        private bool m_ClickOK = false;
        /// <summary>
        /// Holds -1 only until the constructor assigns the caller's id, which names both the server
        /// file and the local copy.
        /// </summary>
        private int PatId = -1;
        private string str = "";
        BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

        public FrmMedicalRecord(int PaintId, FrmElectRecords pFarther)
        {
            InitializeComponent();
            PatId = PaintId;
            m_pFrmElectRecords = pFarther;
        }
        
        public bool GetClick()
        {
            return m_ClickOK;
        }

        private void GetPaintList()
        {
            byte[] arrFile = CommonServices.GetFileStream("MedicalRecord\\" + PatId.ToString() + ".mem");
            // A null download returns before anything is touched, so the list stays as it was.
            if (arrFile == null) return;
            // The relative path resolves against the current working directory, and the Emr folder
            // must already exist there or the FileStream constructor throws.
            FileStream file = new FileStream(".\\Emr\\" + PatId.ToString() + ".mem", FileMode.Create);
            file.Write(arrFile, 0, arrFile.Length);
            file.Flush();
            file.Close();

            // Encoding.Default is the system ANSI code page, the same encoding the delete handler
            // uses when it writes the file back.
            StreamReader file1 = new StreamReader(".\\Emr\\" + PatId.ToString() + ".mem", System.Text.Encoding.Default);
            m_ListView.Items.Clear();
            string szTemp;
            while ((szTemp = file1.ReadLine()) != null)
            {
                m_ListView.Items.Add(szTemp);
            }
            file1.Close();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            GetPaintList();
        }

        private void btnDelect_Click(object sender, RoutedEventArgs e)
        {
            if (m_ListView.SelectedItem == null) return;
            string szStr = m_ListView.SelectedItem.ToString();

            byte[] arrFile = CommonServices.GetFileStream("MedicalRecord\\" +PatId.ToString()+ ".mem");
            if (arrFile == null) return;
            FileStream file = new FileStream(".\\Emr\\" + PatId.ToString() + ".mem", FileMode.Create);
            file.Write(arrFile, 0, arrFile.Length);
            file.Flush();
            file.Close();

            StreamReader file1 = new StreamReader(".\\Emr\\" + PatId.ToString() + ".mem", Encoding.Default);
            string szTemp;
            string szTemp1 = "";
            m_ListView.Items.Clear();
            while ((szTemp = file1.ReadLine()) != null)
            {
                // Every line equal to the selected text is dropped, not only the first: lines A,
                // B, A with A selected leave just B followed by a CRLF.
                if (szTemp != szStr)
                {
                    szTemp1 = szTemp1 + szTemp + "\r\n";
                    m_ListView.Items.Add(szTemp);
                }
            }
            file1.Close();

            file = new FileStream(".\\Emr\\" + PatId.ToString() + ".mem", FileMode.Create);
            byte[] arrdate = System.Text.Encoding.Default.GetBytes(szTemp1);
            file.Write(arrdate, 0, arrdate.Length);
            file.Flush();
            file.Close();

            // The filtered text, with each line ending in CRLF, goes to the parent's display
            // object together with the patient id.
            m_pFrmElectRecords.m_FrmConsentDisplay.UpdateEmrMem(szTemp1, PatId);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (m_ListView.SelectedItem == null) return;
            m_ClickOK = true;
            str = m_ListView.SelectedItem.ToString();
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }

            m_pFrmElectRecords.OpenEmrFile();
        }

        public string GetSelect()
        {
            return str;
        }
    }

}
