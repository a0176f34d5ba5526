namespace AppServerBridge
{
    using System;
    using System.Runtime.InteropServices;
    using Midas;
    using KactusDiscovery;
	
	[ComVisible(true)]
	[Guid("CA1AD007-E0C2-40CC-96ED-90868A07D600")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ProgId("KNmRacmcBD.KNmRacmc")]
	public class AppServerComFacade : IAppServerComFacade, IAppServer, IDisposable 
    {
        private ServiceReference.IAppServerService com;
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_host;
        private string g_port;
        private string InactivityMessage="El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public AppServerComFacade() {}
	    
        private void InicializaServer() 
        {
            Set_Appserver(g_host,g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror ) == 1)
                throw new COMException(g_Txterror);
	    }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) 
        {
            try 
            {
			    object Aux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (Aux==null?DBNull.Value:Aux);
            } 
            catch (System.ServiceModel.FaultException ex) 
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) 
            {
                InicializaServer();
			    object Aux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (Aux==null?DBNull.Value:Aux);
            }
            catch (System.TimeoutException ex) 
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + InactivityMessage );
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) 
        { 
            if (CommandText == null)
                CommandText = "";

            if (Params is DBNull)
                Params = "";

            object[] param;
            if ((Params is object[]) && !(Params is DBNull))
		        param = (object[])Params;
            else
            {
                param = new object[1];
                param[0] = Params;
            }
		    try 
		    {
			    object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
			    Params = "";
			    return Aux;
		    } 
		    catch (System.ServiceModel.FaultException ex) 
		    {
                throw new COMException(ex.Message);
            } 
		    catch (System.ServiceModel.CommunicationException ex) 
		    {
                InicializaServer();
			    object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
			    Params = "";
			    return Aux;
            }
		    catch (System.TimeoutException ex) 
		    {
                InicializaServer();
			    object Aux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
			    Params = "";
			    return Aux;
            }
		    catch (Exception ex) 
		    {
			    throw new COMException(ex.GetType().FullName + ex.Message);
		    }
        }
        public object AS_DataRequest(string ProviderName, object Data)
        {
		    object[] Aux;
		    if (Data is DBNull)
            {
			    Aux = new object[1];
			    Aux[0] = "";
		    }
		    else
			    Aux = (object[]) Data;

            try 
		    {
                return com.AS_DataRequest(ProviderName,Aux);
            }
            catch (System.ServiceModel.FaultException ex) 
		    {
                throw new COMException(ex.Message);
			} 
		    catch (System.ServiceModel.CommunicationException ex) 
		    {
                InicializaServer();
            	return com.AS_DataRequest(ProviderName,Aux);
		    } 
		    catch (System.TimeoutException ex) 
		    {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
            }
		    catch (Exception ex)
		    {
                throw new COMException(ex.GetType().FullName + ex.Message );
            }
	    }
		
	    public object AS_GetProviderNames()
        {
            try 
		    {
		        return com.AS_GetProviderNames();
            } 
            catch (System.ServiceModel.FaultException ex) 
		    {
                throw new COMException(ex.Message);
            } 
            catch (System.ServiceModel.CommunicationException ex) 
		    {
                InicializaServer();
			    return com.AS_GetProviderNames();
            }
		    catch (System.TimeoutException ex) 
		    {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
			} 
		    catch (Exception ex) 
		    {
                throw new COMException(ex.GetType().FullName + ex.Message );
            }
        }
		
	    public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try 
		    {
			    return com.AS_GetParams(ProviderName,ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            } 
            catch (System.ServiceModel.CommunicationException ex) 
            {
                InicializaServer();
			    return com.AS_GetParams(ProviderName,ref OwnerData);
            }
		    catch (System.TimeoutException ex) 
		    {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
			} 
		    catch (Exception ex) 
		    {
                throw new COMException(ex.GetType().FullName + ex.Message );
            }
		}
		
        public object AS_RowRequest(string ProviderName,  object Row, int RequestType, ref object OwnerData) 
        {
            try 
		    {
			    return com.AS_RowRequest(ProviderName,Row,RequestType,ref OwnerData);
            } 
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
		    catch (System.ServiceModel.CommunicationException ex) 
		    {
                InicializaServer();
			    return com.AS_RowRequest(ProviderName,Row,RequestType,ref OwnerData);
            }
		    catch (System.TimeoutException ex) 
		    {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
			} 
		    catch ( Exception ex) 
		    {
                throw new COMException(ex.GetType().FullName + ex.Message );
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) 
        {
            try 
		    {
                    com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
		    }
		    catch (System.ServiceModel.FaultException ex) 
		    {
                throw new COMException(ex.Message);
		    }
		    catch (System.ServiceModel.CommunicationException ex) 
		    {
                throw new COMException(ex.Message);
		    }
		    catch (System.TimeoutException ex) 
		    {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
		    }
		    catch (Exception ex)
		    {
                throw new COMException(ex.GetType().FullName + ex.Message );
            }
        }


        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try 
			{
                g_data_in = p_data_in;
			    object[] Param = (object[])p_data_in;
                object[] Aux;
                int res = com.ProgramLogin(Param, out Aux, out p_txtError);
                p_data_out = Aux;
			    return res;
			}
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
		    {
				throw new COMException(ex.Message);
			}
		}

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] Param;

            if (pDataIN is DBNull)
            {
                Param = new object[1];
                Param[0] = "";
            }
            else
                Param = (object[]) pDataIN;
			   
			try
			{
            object[] Aux;
            int res = com.Generic(Param,out Aux);
            pDataOUT = Aux;
            return res;
			}
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + InactivityMessage );
            }
			catch (System.TimeoutException ex)
			{
                throw new COMException(ex.GetType().FullName + InactivityMessage );
			}
			catch (Exception ex)
			{
                throw new COMException(ex.GetType().FullName + ex.Message );
			}
        }

        public System.DateTime BuscarFechaServidor()
        {
			try
			{
                return com.BuscarFechaServidor();
			}
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
			catch (System.TimeoutException ex)
			{
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception ex)
			{
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}


        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] Param = (object[]) pArrPrograma;
                object[] Aux;
                com.BuscarPathProgramaArreglo(Param,pStParams, pStTipUsua, pStCodUsua, out Aux);
                pDataOUT = Aux;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] Param = (object[]) pDataIN;
                return com.GenerarRMT(Param);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] Param = (object[]) pDataIN;
                com.AsignaEmpresa(Param);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] Param;
		try
		{
           Param = (object[]) pDataIN;
           object[] Aux;
           int iAux = com.EjecutarSQL(Param,out Aux, out pStError);
           pDataOUT = Aux;
           return iAux;
		}
        catch (System.ServiceModel.FaultException ex)
        {
            throw new COMException(ex.Message);
        }
        catch (System.ServiceModel.CommunicationException ex)
        {
            InicializaServer();
            Param = (object[]) pDataIN;
            object[] Aux;
            int iAux = com.EjecutarSQL(Param,out Aux, out pStError);
            pDataOUT = Aux;
            return iAux;
        }
        catch (System.TimeoutException ex)
        {
            InicializaServer();
            throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
        }
		catch (Exception ex)
		{
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
		}
        }

        public int ExecRemoteFunction(string FunctionName, object pDataIn, ref object pDataOut, ref string pStError)
        {
            try
            {
                object[] DataIn = (object[]) pDataIn;
                object[] DataOut = (object[]) pDataOut;
                int res = com.ExecRemoteFunction(FunctionName,DataIn,ref DataOut, ref pStError);
                pDataOut = DataOut;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
		
        public void Set_Appserver(string host, string port) 
        {
            g_host = host;
            g_port = port;
            if (com != null)
                ((System.ServiceModel.IClientChannel)com).Abort();
            com = new ServiceWrapper<ServiceReference.IAppServerService>(host, port).Channel;
        }

        public void Dispose() 
        {
            if (com != null)
            { 
                if(((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)com).Abort();
                else
                    ((System.ServiceModel.IClientChannel)com).Close();
            }
        }	
    }

    
	[ComVisible(true)]
	[Guid("BA117128-2785-47E8-8AAA-0177BC2E37D2")]
    public interface IAppServerComFacade
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int ExecRemoteFunction(string FunctionName, object pDataIn, ref object pDataOut, ref string pStError);
    }
}
namespace AppServerBridge.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmRacmcWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IAppServerService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmRacmcWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmRacmcWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmRacmcWCF/AS_DataRequestResponse")]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmRacmcWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_GetParams", ReplyAction="http://kactus/IKNmRacmcWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmRacmcWCF/AS_RowRequestResponse")]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AS_Execute", ReplyAction="http://kactus/IKNmRacmcWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/ProgramLogin", ReplyAction="http://kactus/IKNmRacmcWCF/ProgramLoginResponse")]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/Generic", ReplyAction="http://kactus/IKNmRacmcWCF/GenericResponse")]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmRacmcWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmRacmcWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmRacmcWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/GenerarRMT", ReplyAction="http://kactus/IKNmRacmcWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmRacmcWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmRacmcWCF/EjecutarSQLResponse")]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRacmcWCF/ExecRemoteFunction", ReplyAction="http://kactus/IKNmRacmcWCF/ExecRemoteFunctionResponse")]
        int ExecRemoteFunction(string FunctionName, object[] pDataIn, ref object[] pDataOut, ref string pStError);
    }
}
