// Does the COM client's part: Example.exe HOST PORT USER PASSWORD
namespace Example
{
    using System;
    using AppServerBridge;

    public static class Program
    {
        public static int Main(string[] args)
        {
            AppServerComFacade facade = new AppServerComFacade();
            facade.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            // A result of 1 means the server refused the login. The text in error is printed and
            // the program exits with code 1, so no further calls are made.
            if (facade.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            // Both calls use the session opened by the login above.
            Console.WriteLine("Server date: " + facade.BuscarFechaServidor());
            Console.WriteLine("Providers: " + facade.AS_GetProviderNames());
            facade.Dispose();
            return 0;
        }
    }
}
