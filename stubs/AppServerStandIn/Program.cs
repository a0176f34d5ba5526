// Stand-in for the application server, which can't be had here: hosts the service contract
// IAppServerService over net.tcp on this machine. Its answers come from what the calls bring and
// what earlier calls stored; no database. Usage: AppServerStandIn.exe [PORT] (8523 when none).
namespace AppServerStandIn
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Threading;
    using AppServerBridge.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        // Provider data, kept for all sessions so that it outlives a reconnect.
        private static readonly ConcurrentDictionary<string, object> Providers = new ConcurrentDictionary<string, object>();
        private object user;
        private object company;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Providers[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            object data;
            if (!Providers.TryGetValue(ProviderName, out data))
                throw new FaultException("No data is kept for provider " + ProviderName);
            RecsOut = 1;
            return data;
        }

        public object AS_DataRequest(string ProviderName, object[] Data) { return Data[0]; }

        public object AS_GetProviderNames() { return string.Join(",", Providers.Keys.OrderBy(k => k)); }

        public object AS_GetParams(string ProviderName, ref object OwnerData) { return ProviderName; }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) { return Row; }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) { Params = CommandText; }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pDataOUT = new object[0];
                pStError = "A user is required to log in";
                return 1;
            }
            user = pDataIN[0];
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor() { return DateTime.Now; }

        public void ActualizarSalidas(string pStCodProg)
        {
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("A program code is required");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN) { return pDataIN.Length; }

        public void AsignaEmpresa(object[] pDataIN) { company = pDataIN[0]; }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int ExecRemoteFunction(string FunctionName, object[] pDataIn, ref object[] pDataOut, ref string pStError)
        {
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }
    }

    public static class Program
    {
        public static ServiceHost Open(int port, params IServiceBehavior[] behaviors)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/");
            foreach (IServiceBehavior behavior in behaviors)
                host.Description.Behaviors.Add(behavior);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Open(port);
            Console.WriteLine("Application server stand-in listening on net.tcp://localhost:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
