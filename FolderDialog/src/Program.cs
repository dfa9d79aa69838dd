using System;
using System.Windows.Forms;

namespace FolderDialog
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                //Evalúo si el argumento de entrada es válido, sino devuelve un 0
                string[] arguments = Environment.GetCommandLineArgs();

                // GetCommandLineArgs puts the executable path at index 0, so a length of 2 means
                // exactly one user argument. Any other argument count, or an argument other than
                // "-h", falls through to the picker.
                if (arguments.Length == 2)
                {
                    if(arguments[1] == "-h")
                    {
                        MessageBox.Show("Devuelve: \n path: + folderBrowserDialog.SelectedPath \n none \n error: + msj", "Usage", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Exits before the dialog is created, so nothing is written to standard
                        // output for "-h".
                        Environment.Exit(0);
                    }
                }

                //Creo el objeto para mostrar el cuadro de diálogo, y lo configuro para que no muestre opción de crear una carpeta
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.ShowNewFolderButton = false;
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;

                //Muestro el modal con Ok y retorno la ruta o none
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    Console.Write("path:" + folderBrowserDialog.SelectedPath);
                else
                    Console.Write("none");

                // Exit code 0 covers both a chosen folder and a cancel; callers tell them apart by
                // the "path:" or "none" prefix.
                Environment.Exit(0);
            }
            catch(Exception e)
            {
                Console.Write("error:" + e.Message);
                // Failures use exit code 1 with an "error:" prefix.
                Environment.Exit(1);
            }
            
        }
    }
}
