using System;
using System.Net.Mail;

namespace MandarMail
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal para la aplicación. Argumentos: destinatario, asunto, mensaje
        /// y archivo adjunto.
        /// </summary>
        static void Main()
        {
            try
            {
                string[] arguments = Environment.GetCommandLineArgs();

                //El remitente es el que muestra el formulario de mail
                MailMessage mail = new MailMessage("mailer@spaceviewer.example", arguments[1], arguments[2], arguments[3]);
                mail.Attachments.Add(new Attachment(arguments[4]));

                //El servidor SMTP sale de MandarMail.exe.config (system.net/mailSettings)
                SmtpClient smtpClient = new SmtpClient();
                smtpClient.Send(mail);
                Console.Write("ok");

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
