using System;
using System.IO;
using System.Windows.Forms;

namespace SaveDialog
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
                //El argumento de entrada es el archivo a copiar
                string[] arguments = Environment.GetCommandLineArgs();
                string archivo = arguments[1];

                //Creo el objeto para mostrar el cuadro de diálogo, con el nombre del archivo
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = Path.GetFileName(archivo);

                //Muestro el modal; con Ok copio el archivo y retorno la ruta, sino none
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    File.Copy(archivo, saveFileDialog.FileName, true);
                    Console.Write("path:" + saveFileDialog.FileName);
                }
                else
                    Console.Write("none");

                Environment.Exit(0);
            }
            catch(Exception e)
            {
                Console.Write("error:" + e.Message);
                Environment.Exit(1);
            }

        }
    }
}
