// Stand-in for the application server, which is the product's own and is not here. It answers the
// IKNmActctWCF contract over net.tcp on localhost with what each call sends it, so that the
// library's code can run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KNmActctBD.ServiceReference;

namespace KNmActctServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmActctService : IKNmActctWCF
    {
        private String user;
        private List<String> providerNames = new List<String>();

        static void Main(String[] args)
        {
            Open(Int32.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Opens the service at net.tcp://localhost:port/IKNmActctWCF.
        /// </summary>
        public static ServiceHost Open(Int32 port)
        {
            ServiceHost host = new ServiceHost(typeof(KNmActctService));
            String address = "net.tcp://localhost:" + port + "/IKNmActctWCF";
            KnownTypesBehavior.Apply(host.AddServiceEndpoint(typeof(IKNmActctWCF), new NetTcpBinding(SecurityMode.None), address).Contract);
            host.Open();
            Console.WriteLine("Listening on " + address);
            return host;
        }

        private static String Show(Object value)
        {
            Object[] values = value as Object[];
            return values == null ? Convert.ToString(value) : "[" + String.Join(", ", values.Select(Show)) + "]";
        }

        /// <summary>
        /// Prints the call, then refuses it unless the session has logged in.
        /// </summary>
        private void Received(String operation, params Object[] values)
        {
            Console.WriteLine(operation + " user=" + user + " in=" + Show(values));
            if (user == null) { throw new FaultException("The session has not logged in"); }
        }

        private void Provider(String operation, String providerName, params Object[] values)
        {
            Received(operation, new Object[] { providerName }.Concat(values).ToArray());
            if (!providerNames.Contains(providerName)) { providerNames.Add(providerName); }
        }

        public int ProgramLogin(Object[] pDataIN, out Object[] pDataOUT, out String pStError)
        {
            Console.WriteLine("ProgramLogin user=" + user + " in=" + Show(pDataIN));
            String login = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            String password = pDataIN != null && pDataIN.Length > 1 ? Convert.ToString(pDataIN[1]) : "";
            if (login == "" || password == "")
            {
                pDataOUT = new Object[0];
                pStError = "User or password is missing";
                return 1;
            }
            user = login;
            pDataOUT = new Object[] { user };
            pStError = "";
            return 0;
        }

        /// <summary>
        /// Answers with the array that came in and its number of items.
        /// </summary>
        private int Echo(String operation, Object[] pDataIN, out Object[] pDataOUT, out String pStError)
        {
            Received(operation, pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        public int Generic(Object[] pDataIN, out Object[] pDataOUT)
        {
            String pStError;
            return Echo("Generic", pDataIN, out pDataOUT, out pStError);
        }

        public int EjecutarSQL(Object[] pDataIN, out Object[] pDataOUT, out String pStError)
        {
            return Echo("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(Object[] pDataIn, out Object[] pDataOut, out String pStError)
        {
            return Echo("Procesar", pDataIn, out pDataOut, out pStError);
        }

        public int Progreso(Object[] pDataIn, out Object[] pDataOut, out String pStError)
        {
            return Echo("Progreso", pDataIn, out pDataOut, out pStError);
        }

        public int GenerarRMT(Object[] pDataIN)
        {
            Received("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(Object[] pDataIN)
        {
            Received("AsignaEmpresa", pDataIN);
        }

        public void ActualizarSalidas(String pStCodProg)
        {
            Received("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(Object[] pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object[] pDataOUT)
        {
            Received("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public DateTime BuscarFechaServidor()
        {
            Received("BuscarFechaServidor");
            return DateTime.Now;
        }

        public Object AS_GetRecords(String ProviderName, int Count, out int RecsOut, int Options, String CommandText, ref Object[] Params, ref Object OwnerData)
        {
            Provider("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return Params;
        }

        public Object AS_ApplyUpdates(String ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData)
        {
            Provider("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return Delta;
        }

        public Object AS_DataRequest(String ProviderName, Object[] Data)
        {
            Provider("AS_DataRequest", ProviderName, Data);
            return Data;
        }

        public Object AS_GetParams(String ProviderName, ref Object OwnerData)
        {
            Provider("AS_GetParams", ProviderName, OwnerData);
            return new Object[] { ProviderName };
        }

        public Object AS_RowRequest(String ProviderName, Object Row, int RequestType, ref Object OwnerData)
        {
            Provider("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(String ProviderName, String CommandText, ref Object Params, ref Object OwnerData)
        {
            Provider("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        /// <summary>
        /// The contract declares no known types here, so the names go back as one text, comma-separated.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            Received("AS_GetProviderNames");
            return String.Join(",", providerNames);
        }
    }
}
