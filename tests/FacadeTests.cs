namespace AppServerBridge.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Threading;
    using Xunit;

    // Drives AppServerComFacade as the COM client does, against the stand-in server opened in this process.
    public class FacadeTests : IDisposable
    {
        private readonly int port;
        private ServiceHost host;
        private readonly AppServerComFacade facade = new AppServerComFacade();

        public FacadeTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = AppServerStandIn.Program.Open(port);
        }

        public void Dispose()
        {
            // Abort ends the host at once, without waiting for the facade's session to close.
            host.Abort();
        }

        private object Login(string user)
        {
            // Called before every login, so the facade connects to this instance's port.
            facade.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            Assert.Equal(0, facade.ProgramLogin(new object[] { user, "secret" }, out dataOut, out error));
            return dataOut;
        }

        private object[] Generic(object dataIn)
        {
            object dataOut;
            facade.Generic(dataIn, out dataOut);
            return (object[])dataOut;
        }

        [Fact]
        public void LoginIsAcceptedOrRejectedWithTheServersText()
        {
            Assert.Equal(new object[] { "ana", "secret" }, (object[])Login("ana"));
            object dataOut;
            string error;
            Assert.Equal(1, facade.ProgramLogin(new object[] { "", "secret" }, out dataOut, out error));
            Assert.Equal("A user is required to log in", error);
        }

        [Fact]
        public void FaultsReachTheCallerAsComExceptionsWithTheirText()
        {
            Login("ana");
            int recsOut;
            object prms = DBNull.Value, owner = "";
            Assert.Contains("provider Missing", Assert.Throws<COMException>(() => facade.AS_GetRecords("Missing", -1, out recsOut, 0, "", ref prms, ref owner)).Message);
            Assert.Equal("A program code is required", Assert.Throws<COMException>(() => facade.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void AppliedUpdatesComeBackAsRecords()
        {
            Login("ana");
            int errors, recsOut;
            object owner = "", prms = DBNull.Value;
            Assert.Equal(DBNull.Value, facade.AS_ApplyUpdates("Employees", new byte[] { 1, 2, 3 }, 0, out errors, ref owner));
            Assert.Equal(new byte[] { 1, 2, 3 }, facade.AS_GetRecords("Employees", -1, out recsOut, 0, "", ref prms, ref owner));
            Assert.Equal(1, recsOut);
            // Contains rather than Equal, because other tests in the process add their own
            // provider names to the shared list.
            Assert.Contains("Employees", ((string)facade.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void GetRecordsTakesParamsAsNullAValueOrAnArray()
        {
            Login("ana");
            int errors, recsOut;
            object owner = "";
            facade.AS_ApplyUpdates("Params", "packet", 0, out errors, ref owner);
            // Params given as DBNull, as a single value and as an array must all be accepted. In
            // each case prms must come back as an empty string.
            foreach (object given in new object[] { DBNull.Value, 7, new object[] { "a", 2 } })
            {
                object prms = given;
                Assert.Equal("packet", facade.AS_GetRecords("Params", -1, out recsOut, 0, null, ref prms, ref owner));
                Assert.Equal("", prms);
            }
        }

        [Fact]
        public void DataRequestAndGenericSendAnEmptyItemForNullAndTheItemsOfAnArray()
        {
            Login("ana");
            Assert.Equal("", facade.AS_DataRequest("Employees", DBNull.Value));
            Assert.Equal("first", facade.AS_DataRequest("Employees", new object[] { "first", "second" }));
            // "ana" comes from this session's login and null from the company, which no
            // AsignaEmpresa has set. "" is the item sent for DBNull.
            Assert.Equal(new object[] { "ana", null, "" }, Generic(DBNull.Value));
            Assert.Equal(new object[] { "ana", null, "x", 5 }, Generic(new object[] { "x", 5 }));
        }

        [Fact]
        public void ProviderCallsReachTheServer()
        {
            Login("ana");
            object owner = "", prms = "";
            Assert.Equal("Employees", facade.AS_GetParams("Employees", ref owner));
            Assert.Equal("row", facade.AS_RowRequest("Employees", "row", 1, ref owner));
            facade.AS_Execute("Employees", "DELETE", ref prms, ref owner);
            Assert.Equal("DELETE", prms);
        }

        [Fact]
        public void ProgramCallsReachTheServer()
        {
            Login("ana");
            facade.AsignaEmpresa(new object[] { "ACME" });
            // The company is kept per session, so Generic now yields "ana", "ACME" and the sent
            // item.
            Assert.Equal(new object[] { "ana", "ACME", "q" }, Generic(new object[] { "q" }));
            facade.ActualizarSalidas("P01");
            Assert.True(Math.Abs((facade.BuscarFechaServidor() - DateTime.Now).TotalMinutes) < 1);
            Assert.Equal(3, facade.GenerarRMT(new object[] { 1, 2, 3 }));
            object dataOut;
            facade.BuscarPathProgramaArreglo(new object[] { "P01", "P02" }, "", "U", "ana", out dataOut);
            Assert.Equal(new object[] { "P01", "P02" }, (object[])dataOut);
            string error;
            Assert.Equal(0, facade.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            // dataOut and error are preset, so the asserts below prove that the ref values are
            // overwritten.
            dataOut = new object[0];
            error = "old";
            Assert.Equal(0, facade.ExecRemoteFunction("Sum", new object[] { 4, 5 }, ref dataOut, ref error));
            Assert.Equal(new object[] { 4, 5 }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void GetRecordsReconnectsAndLogsInAgainWhenTheServerRestarts()
        {
            Login("bea");
            int errors, recsOut;
            object owner = "", prms = DBNull.Value;
            // "kept" goes into the static dictionary, which outlives the restart below.
            facade.AS_ApplyUpdates("Restart", "kept", 0, out errors, ref owner);
            host.Abort();
            // The new host listens on the same port but holds no session, so the facade's channel
            // to the old host is no longer usable.
            host = AppServerStandIn.Program.Open(port);
            Assert.Equal("kept", facade.AS_GetRecords("Restart", -1, out recsOut, 0, "", ref prms, ref owner));
            // User and company are per session, so "bea" here shows that the facade logged in
            // again on the new session.
            Assert.Equal(new object[] { "bea", null, "" }, Generic(DBNull.Value));
        }

        [Fact]
        public void TimedOutUpdatesAndStatementsAreNotSentAgain()
        {
            // The server is restarted with SlowReplies, which delays every non-login reply past
            // the client's timeout.
            host.Abort();
            SlowReplies slow = new SlowReplies();
            host = AppServerStandIn.Program.Open(port, slow);
            Login("ana");
            int errors;
            object owner = "", dataOut;
            string error;
            // Sets the timeout on whatever channel the field holds at the moment of the call. That
            // is why it is set again before the second call.
            ShortenTimeout();
            Assert.Throws<COMException>(() => facade.AS_ApplyUpdates("Slow", "delta", 0, out errors, ref owner));
            ShortenTimeout();
            Assert.Throws<COMException>(() => facade.EjecutarSQL(new object[] { "INSERT" }, out dataOut, out error));
            // Each call reached the server exactly once. Logins are not counted, so a reconnect
            // does not change this number.
            Assert.Equal(2, slow.Requests);
        }

        private void ShortenTimeout()
        {
            // The facade's channel is read through reflection from its private field "com". Its
            // OperationTimeout of 1 second is shorter than the 2 second delay in SlowReplies.
            object channel = typeof(AppServerComFacade).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(facade);
            ((IContextChannel)channel).OperationTimeout = TimeSpan.FromSeconds(1);
        }

        // Counts the requests other than logins and answers them after the client's shortened timeout.
        private class SlowReplies : IServiceBehavior, IDispatchMessageInspector
        {
            /// <summary>
            /// Incremented through Interlocked because requests are dispatched on service threads.
            /// </summary>
            public int Requests;

            /// <summary>
            /// The returned bool becomes the correlation state that BeforeSendReply receives for
            /// the same request.
            /// </summary>
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                bool login = request.Headers.Action.EndsWith("/ProgramLogin");
                if (!login)
                    Interlocked.Increment(ref Requests);
                return login;
            }

            public void BeforeSendReply(ref Message reply, object login)
            {
                // 2000 ms is longer than the 1 second timeout set by ShortenTimeout, so the client
                // has already given up when the reply is sent.
                if (!(bool)login)
                    Thread.Sleep(2000);
            }

            public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase serviceHost)
            {
                // The inspector is added to every endpoint of the host, so every call passes
                // through it.
                foreach (ChannelDispatcher channelDispatcher in serviceHost.ChannelDispatchers)
                    foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                        endpoint.DispatchRuntime.MessageInspectors.Add(this);
            }

            public void AddBindingParameters(ServiceDescription description, ServiceHostBase serviceHost, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }

            public void Validate(ServiceDescription description, ServiceHostBase serviceHost) { }
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            Login("ana");
            facade.Dispose();
            // After Dispose, any further call is expected to fail with a COMException.
            Assert.Throws<COMException>(() => Generic(DBNull.Value));
        }
    }
}
