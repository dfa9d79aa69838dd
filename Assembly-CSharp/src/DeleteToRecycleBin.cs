using Microsoft.VisualBasic.FileIO;

namespace DeleteToRecycleBin
{
    static class RecybleBin
    {
        /// <summary>
        /// Manda el archivo a la papelera de reciclaje. Mono no tiene papelera: lo borra.
        /// </summary>
        public static void Send(string path)
        {
            FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
        }
    }
}
