using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmActctServer;
using Xunit;

namespace KNmActctBD.Tests
{
    /// <summary>
    /// Each test opens the stand-in server on a free loopback port and goes through KNmActct as the
    /// COM client does: Set_Appserver, ProgramLogin, then the calls.
    /// </summary>
    public class KNmActctTests : IDisposable
    {
        /// <summary>
        /// Text that a COMException message is expected to end with when a lost session is reported
        /// instead of retried.
        /// </summary>
        private const String Inactivity = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private readonly Int32 port;
        private ServiceHost host;
        private readonly KNmActct actct = new KNmActct();
        private Object data;
        private String error;

        public KNmActctTests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KNmActctService.Open(port);
        }

        public void Dispose()
        {
            // Abort ends the host at once, without waiting for open sessions to close.
            host.Abort();
        }

        private int Login(String password = "clave")
        {
            actct.Set_Appserver("localhost", port.ToString());
            return actct.ProgramLogin(new Object[] { "ana", password }, out data, out error);
        }

        /// <summary>
        /// Drops the server's session: the host is aborted and a new one opened on the same port.
        /// Under Mono the next call on the old channel then fails with TimeoutException.
        /// </summary>
        private void LoseSession()
        {
            // The new host has no session for the old channel, so its user field is null until a
            // new login.
            host.Abort();
            host = KNmActctService.Open(port);
        }

        [Fact]
        public void LoginConnectsAndReturnsTheUser()
        {
            Assert.Equal(0, Login());
            Assert.Equal(new Object[] { "ana" }, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void GenericReturnsTheArrayAndItsCount()
        {
            Login();
            Assert.Equal(2, actct.Generic(new Object[] { "a", 2 }, out data));
            Assert.Equal(new Object[] { "a", 2 }, data);
        }

        [Fact]
        public void DataProviderCalls()
        {
            Login();
            Int32 count;
            Object owner = "o";
            Object param = new Object[] { "p", 1 };
            Midas.IAppServer server = actct;
            Assert.Equal(new Object[] { "p", 1 }, server.AS_GetRecords("clientes", -1, out count, 0, "select", ref param, ref owner));
            Assert.Equal(2, count);
            Assert.Equal(new Object[] { "d" }, server.AS_ApplyUpdates("cuentas", new Object[] { "d" }, 0, out count, ref owner));
            Assert.Equal(0, count);
            Assert.Equal(new Object[] { "r" }, server.AS_DataRequest("clientes", new Object[] { "r" }));
            Assert.Equal(new Object[] { "cuentas" }, server.AS_GetParams("cuentas", ref owner));
            Assert.Equal("fila", server.AS_RowRequest("clientes", "fila", 1, ref owner));
            server.AS_Execute("ventas", "update", ref param, ref owner);
            Assert.Equal("clientes,cuentas,ventas", server.AS_GetProviderNames());
        }

        [Fact]
        public void BuscarFechaServidorReturnsTheServerDate()
        {
            Login();
            // The server date comes from DateTime.Now on the same machine, so a minute either way
            // allows for call time.
            Assert.InRange(actct.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramHousekeeping()
        {
            Login();
            actct.ActualizarSalidas("PRG01");
            actct.BuscarPathProgramaArreglo(new Object[] { "PRG01", "PRG02" }, "", "A", "ana", out data);
            Assert.Equal(new Object[] { "PRG01", "PRG02" }, data);
        }

        [Fact]
        public void CompanyAndRmt()
        {
            Login();
            actct.AsignaEmpresa(new Object[] { "E01" });
            Assert.Equal(3, actct.GenerarRMT(new Object[] { "E01", 2026, 12 }));
        }

        [Fact]
        public void EjecutarSQLReturnsTheServerResult()
        {
            Login();
            Assert.Equal(2, actct.EjecutarSQL(new Object[] { "select 1", "x" }, out data, out error));
            Assert.Equal(new Object[] { "select 1", "x" }, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void ProcesarAndProgreso()
        {
            Login();
            Assert.Equal(1, actct.Procesar(new Object[] { "P" }, out data, out error));
            Assert.Equal(new Object[] { "P" }, data);
            Assert.Equal(2, actct.Progreso(new Object[] { "P", 50 }, out data, out error));
            Assert.Equal(new Object[] { "P", 50 }, data);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            Login();
            actct.Dispose();
            // After Dispose the next call is expected to fail as a COMException rather than a WCF
            // exception.
            Assert.Throws<COMException>(() => actct.Generic(new Object[] { "a" }, out data));
        }

        [Fact]
        public void FailedLoginAndServerFault()
        {
            Assert.Equal(1, Login(""));
            Assert.Equal("User or password is missing", error);
            COMException ex = Assert.Throws<COMException>(() => actct.Generic(new Object[] { "a" }, out data));
            Assert.Equal("The session has not logged in", ex.Message);
        }

        [Fact]
        public void DBNullAndNonArrayInput()
        {
            Login();
            Int32 count;
            Object owner = null;
            Object param = DBNull.Value;
            // DBNull is expected to reach the server as an array with one empty string, so the
            // echoed count is 1.
            Assert.Equal(1, actct.Generic(DBNull.Value, out data));
            Assert.Equal(new Object[] { "" }, data);
            Assert.Equal(new Object[] { "" }, actct.AS_GetRecords("c", -1, out count, 0, null, ref param, ref owner));
            // The ref argument comes back holding the empty string after the round trip.
            Assert.Equal("", param);
            Assert.Equal(new Object[] { "" }, actct.AS_DataRequest("c", DBNull.Value));
            Assert.Equal(DBNull.Value, actct.AS_ApplyUpdates("c", null, 0, out count, ref owner));
            // A non-array value other than DBNull or null is expected to be refused with
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => actct.AS_DataRequest("c", "x"));
        }

        [Fact]
        public void LostSessionReconnectsAndRetries()
        {
            Login();
            Int32 count;
            Object owner = null;
            Object param = new Object[] { "p" };
            LoseSession();
            // Each of these calls is expected to reconnect, log in again and retry, so it returns
            // the normal echoed result.
            Assert.Equal(1, actct.EjecutarSQL(new Object[] { "select 1" }, out data, out error));
            LoseSession();
            Assert.Equal(1, actct.Progreso(new Object[] { "P" }, out data, out error));
            LoseSession();
            Assert.Equal(new Object[] { "p" }, actct.AS_GetRecords("c", -1, out count, 0, "", ref param, ref owner));
        }

        [Fact]
        public void LostSessionWithoutRetry()
        {
            Login();
            Object owner = null;
            Object param = null;
            LoseSession();
            // AS_Execute is expected to report the lost session instead of retrying it.
            COMException ex = Assert.Throws<COMException>(() => actct.AS_Execute("c", "", ref param, ref owner));
            Assert.EndsWith(Inactivity, ex.Message);
            // Logging in again gives the next case a live session to lose.
            Login();
            LoseSession();
            ex = Assert.Throws<COMException>(() => actct.Generic(new Object[] { "a" }, out data));
            Assert.EndsWith(Inactivity, ex.Message);
            Login();
            LoseSession();
            Assert.Equal(0, actct.Procesar(new Object[] { "P" }, out data, out error));
            // Procesar reports the loss through its error text and a result of 0 rather than by
            // throwing.
            Assert.NotEqual("", error);
        }

        [Fact]
        public void ReconnectWithFailedLoginThrowsTheServerError()
        {
            Login("");
            LoseSession();
            // The reconnect repeats the failed login, so the server's login error is expected as
            // the exception message.
            COMException ex = Assert.Throws<COMException>(() => actct.EjecutarSQL(new Object[] { "select 1" }, out data, out error));
            Assert.Equal("User or password is missing", ex.Message);
        }
    }
}
