/*
 * Exposes a session-based WCF service to COM clients: Midas IAppServer calls and the application
 * operations are forwarded through the channel held in com, with variant arguments turned into
 * object arrays on the way in. Set_Appserver must run first to build that channel, and
 * ProgramLogin next, since its input is kept and replayed whenever InicializaServer rebuilds the
 * session. Faults and other errors are rethrown as COMException; on a lost connection or timeout
 * some methods reconnect and retry once, ProgramLogin and Procesar return 0, and the rest throw.
 * Dispose closes the channel, or aborts it if faulted.
 */
using System;

using KNmActctBD.ServiceReference;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace KNmActctBD
{
    /// <summary>
    /// AutoDual publishes the class's own members to COM for both early and late binding, the
    /// ProgId is the name COM clients use to create it, and the fixed Guid keeps the registered
    /// class identity stable.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("AC35CD30-CC82-4641-B158-EEFDC59C110F")]
    [ComVisible(true)]
    [ProgId("KNmActctBD.KNmActct")]
    public class KNmActct : IKNmActct, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Service channel; null until Set_Appserver runs, so any call before that fails with a
        /// NullReferenceException, which the general catch blocks report as a COMException. Each
        /// reconnect replaces it.
        /// </summary>
        IKNmActctWCF com;
        /// <summary>
        /// Last input given to ProgramLogin, replayed by InicializaServer to restore the session
        /// after the channel is rebuilt.
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Output and error text of the replayed login; only InicializaServer reads them.
        /// </summary>
        private Object g_data_out;
        private String g_Txterror;
        /// <summary>
        /// Endpoint values from the last Set_Appserver call, reused when reconnecting.
        /// </summary>
        private String g_host;
        private String g_port;
        /// <summary>
        /// Text placed after the exception type name when a lost or expired session is reported; it
        /// tells the user the inactivity time was exceeded and to log in again.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Creates no channel; COM activation needs this public parameterless constructor, and the
        /// caller must then call Set_Appserver.
        /// </summary>
        public KNmActct()
        {
        }

        /// <summary>
        /// Forwards to the service; on a lost connection or timeout it rebuilds the session and
        /// repeats the call once. If the login inside InicializaServer fails, its COMException
        /// propagates and the call is not repeated.
        /// </summary>
        public Object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref Object OwnerData)
        {
            Object salida;

            try
            {
                salida = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, which COM interop hands to the client as a
                // null variant instead of an empty one.
                if (salida == null) { return DBNull.Value; }
                else { return salida; }
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler has to come
                // first (the compiler rejects the reverse order), and server faults are passed on
                // with only their message, without a reconnect.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                // The repeated call runs inside a catch block, so if it fails too, that exception
                // reaches the COM caller as thrown, not wrapped by the handlers below.
                InicializaServer();
                salida = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (salida == null) { return DBNull.Value; }
                else { return salida; }
            }
            catch (System.TimeoutException timeoutException)
            {
                InicializaServer();
                salida = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (salida == null) { return DBNull.Value; }
                else { return salida; }
            }
            catch (Exception ex)
            {
                // Type name and message are joined with no separator, as in the other AS_ methods.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalizes Params into the object array the service contract needs, forwards the
        /// request, and reconnects and repeats once on a lost connection or timeout.
        /// </summary>
        public Object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref Object Params, ref Object OwnerData)
        {
            Object salida;
            Object[] pDataInput;

            //inicio parametro protected 
            if (CommandText == null) { CommandText = ""; }

            // A null CommandText is sent as an empty string. DBNull Params is first turned into an
            // empty string and then wrapped below, so DBNull becomes {""}; an object[] is passed
            // as is, any other value such as 5 becomes {5}, and null becomes {null}.
            if (Params is DBNull) { Params = ""; }
            if (Params is object[] && !(Params is DBNull))
            {
                pDataInput = (Object[])Params;
            }
            else
            {
                pDataInput = new Object[1];
                pDataInput[0] = Params;
            }
            //fin parametros protected

            try
            {
                //uso try cath para que no me tire un mensaje feo del .Net y me capture bien el error
                salida = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataInput, ref OwnerData);
                // After a successful call the caller always gets an empty string back in Params;
                // the array returned through pDataInput is not copied back.
                Params = "";
                return salida;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                // Same single reconnect and retry as in AS_ApplyUpdates.
                InicializaServer();
                salida = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataInput, ref OwnerData);
                Params = "";
                return salida;
            }
            catch (System.TimeoutException timeoutException)
            {
                InicializaServer();
                salida = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataInput, ref OwnerData);
                Params = "";
                return salida;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Data that is not DBNull is cast before the try, so a non-array value throws
        /// InvalidCastException to the caller unwrapped, and null passes through as a null array.
        /// DBNull becomes {""}.
        /// </summary>
        public Object AS_DataRequest(String ProviderName, Object Data)
        {
            Object[] pDataInput;
            if (!(Data is DBNull)) { pDataInput = (Object[])Data; }
            else
            {
                pDataInput = new Object[1];
                pDataInput[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, pDataInput);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                // Only a lost connection leads to reconnect and retry here; a timeout is reported
                // as an expired session, as in AS_GetProviderNames, AS_GetParams and
                // AS_RowRequest.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, pDataInput);
            }
            catch (System.TimeoutException timeoutException)
            {
                // The text is the full type name followed directly by Message, for example
                // System.TimeoutException and then the inactivity text with no space between.
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Forwards with no argument conversion; error handling matches AS_DataRequest.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by reference, so the value the service returns for it reaches the
        /// COM caller.
        /// </summary>
        public Object AS_GetParams(String ProviderName, ref Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row is passed through unchanged; error handling matches AS_DataRequest.
        /// </summary>
        public Object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref Object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// The one AS_ method that never reconnects: a lost connection is rethrown with the
        /// exception's own message instead of Message.
        /// </summary>
        public void AS_Execute(String ProviderName, String CommandText, ref Object Params, ref Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel with the last endpoint values and logs in again with the last login
        /// input. A login result of 1 counts as failure and throws the server's error text. So does a
        /// lost connection or a timeout, which ProgramLogin returns as 0 with p_data_out = 0.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1 || g_data_out is Int32)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// The two values are stored for reconnects. The old channel is aborted, since after a lost
        /// connection it may not close, and the new one replaces it in com.
        /// </summary>
        public void Set_Appserver(String host, String port)
        {
            g_host = host;
            g_port = port;

            if (com != null) { ((IClientChannel)com).Abort(); }
            com = new ServiceWrapper<IKNmActctWCF>(host, port).Channel;
        }

        #region KNmActctClient
        /// <summary>
        /// Stores the input before casting it, so InicializaServer later replays this input even if
        /// the login failed or the cast threw. A non-array input throws InvalidCastException,
        /// reported through the general catch as a COMException.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                Object[] pDATAIN = (Object[])p_data_in;
                Object[] pDataOut;
                int salida = com.ProgramLogin(pDATAIN, out pDataOut, out p_txtError);
                p_data_out = pDataOut;
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                // Lost connection and timeout are returned, not thrown, so the caller must check
                // p_data_out and p_txtError as well as the result.
                p_data_out = 0;
                p_txtError = commException.Message;
                return 0;
            }
            catch (System.TimeoutException timeoutException)
            {
                p_data_out = 0;
                p_txtError = timeoutException.Message;
                return 0;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, only the message is passed on, without the type name.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as {""}; any other value is cast outside the try, so a non-array
        /// throws InvalidCastException unwrapped. Generic never reconnects: a lost connection or
        /// timeout is reported as an expired session.
        /// </summary>
        public Int32 Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] pDATAIN;
            //INICIO SOLUCION DIARIOS
            if (pDataIN is DBNull)
            {
                pDATAIN = new Object[1];
                pDATAIN[0] = "";
            }
            //FIN SOLUCION DIARIOS
            else
                pDATAIN = (Object[])pDataIN;
            try
            {
                Object[] pDataOut;
                int salida = com.Generic(pDATAIN, out pDataOut);
                pDataOUT = pDataOut;
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// The methods from here to AsignaEmpresa never reconnect; a lost connection or timeout is
        /// reported as the type name, two spaces and Message, and other errors as the type name,
        /// two spaces and their own message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(String pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The cast is inside the try, so a non-array input ends in the general catch and reaches
        /// the caller as a COMException naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT)
        {
            try
            {
                Object[] pDATAIN = (Object[])pArrPrograma;
                Object[] pDataOut;
                com.BuscarPathProgramaArreglo(pDATAIN, pStParams, pStTipUsua, pStCodUsua, out pDataOut);
                pDataOUT = pDataOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged.
        /// </summary>
        public Int32 GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] pDATAIN = (Object[])pDataIN;
                int salida = com.GenerarRMT(pDATAIN);
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the input array and returns nothing; failures reach the caller as COMException.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] pDATAIN = (Object[])pDataIN;
                com.AsignaEmpresa(pDATAIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                throw new COMException(commException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException timeoutException)
            {
                throw new COMException(timeoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// On a lost connection or timeout the session is rebuilt and the cast and call are
        /// repeated once; a failure in that second attempt propagates unwrapped.
        /// </summary>
        public Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
        {
            Object[] pDATAIN;
            Object[] pDataOut;
            int salida;

            try
            {
                pDATAIN = (Object[])pDataIN;
                salida = com.EjecutarSQL(pDATAIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                InicializaServer();
                pDATAIN = (Object[])pDataIN;
                salida = com.EjecutarSQL(pDATAIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return salida;
            }
            catch (System.TimeoutException timeoutException)
            {
                InicializaServer();
                pDATAIN = (Object[])pDataIN;
                salida = com.EjecutarSQL(pDATAIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return salida;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Never reconnects: a lost connection or timeout returns 0 with pDataOut set to a boxed 0
        /// and the exception text in pStError, as ProgramLogin does.
        /// </summary>
        public Int32 Procesar(Object pDataIn, out Object pDataOut, out String pStError)
        {
            try
            {
                Object[] pDATAIN = (Object[])pDataIn;
                Object[] pDataout;
                Int32 salida = com.Procesar(pDATAIN, out pDataout, out pStError);
                pDataOut = pDataout;
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                pDataOut = 0;
                pStError = commException.Message;
                return 0;
            }
            catch (System.TimeoutException timeoutException)
            {
                pDataOut = 0;
                pStError = timeoutException.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Reconnects and repeats once on a lost connection or timeout, like EjecutarSQL.
        /// </summary>
        public Int32 Progreso(Object pDataIn, out Object pDataOut, out String pStError)
        {

            Object[] pDATAIN;
            Object[] pDataout;
            Int32 salida;
            try
            {
                pDATAIN = (Object[])pDataIn;
                salida = com.Progreso(pDATAIN, out pDataout, out pStError);
                pDataOut = pDataout;
                return salida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException commException)
            {
                InicializaServer();
                pDATAIN = (Object[])pDataIn;
                salida = com.Progreso(pDATAIN, out pDataout, out pStError);
                pDataOut = pDataout;
                return salida;
            }
            catch (System.TimeoutException timeoutException)
            {
                InicializaServer();
                pDATAIN = (Object[])pDataIn;
                salida = com.Progreso(pDATAIN, out pDataout, out pStError);
                pDataOut = pDataout;
                return salida;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Does nothing if Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (this.com != null)
            {
                // A faulted WCF channel throws on Close, so it is aborted; otherwise Close ends
                // the session in order.
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                }
                else
                {
                    ((IClientChannel)this.com).Close();
                }
            }
        }

        #endregion
    }
}
