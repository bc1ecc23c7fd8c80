/*
 * Turns a PDF the user picks into a booklet PDF. The file comes from the open dialog or from a
 * drop on the window or grid, and each path leads to createBooklet. That method builds the
 * document with Booklet.Create and keeps it in bookletdoc. It then asks for a save path, saves the
 * document and launches the saved file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Microsoft.Win32;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;


namespace PDFBooklet
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts as an empty document and is replaced by each new booklet.
        /// </summary>
        PdfDocument bookletdoc = new PdfDocument();
        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".pdf";
            dlg.Filter = "PDF documents (.pdf)|*.PDF";
            Nullable<bool> result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means a file was chosen; a
            // cancelled dialog changes nothing.
            if (result == true)
            {
                string filename = dlg.FileName;
                txbFile.Text = filename;

                createBooklet(filename);

            }
        }

        private void createBooklet(string filename)
        {
            PdfDocument doc = Booklet.Create(filename);


            // Set before the save dialog opens, so a cancelled save still leaves the new booklet
            // here.
            bookletdoc=doc;

            SaveFileDialog outdlg = new SaveFileDialog();
            outdlg.DefaultExt = ".pdf";
            outdlg.Filter = "PDF documents (.pdf)|*.PDF";
            Nullable<bool> result = outdlg.ShowDialog();

            if (result == true)
            {

                string filen =outdlg.FileName;
                // Save the document...
                doc.Save(filen);                
                textBox1.Text = filen;
                Process.Start(filen);

            }
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            string[] inFiles = e.Data.GetData(DataFormats.FileDrop, true) as string[];
            // The as cast yields null when the drop holds no files. Only the first dropped file is
            // used.
            if (inFiles != null && inFiles.Length > 0 && inFiles[0] != "")
            {
                string filename = inFiles[0];
                txbFile.Text = filename;

                createBooklet(filename);
            }
            // Set even when no file was taken, so the drop stops bubbling to parent elements.
            e.Handled = true;
        }

        private void Grid_Drop(object sender, DragEventArgs e)
        {
            string[] inFiles = e.Data.GetData(DataFormats.FileDrop, true) as string[];
            if (inFiles != null && inFiles.Length > 0 && inFiles[0] != "")
            {
                string filename = inFiles[0];
                txbFile.Text = filename;

                createBooklet(filename);
            }
            e.Handled = true;

        }
    }
}
