/*
 * Declares the COM-visible contract of the service client: the endpoint setup, the login and the
 * application calls that KNmActct implements.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmActctBD
{
    /// <summary>
    /// The fixed Guid is the interface identity registered for COM; changing it or reordering
    /// members breaks early-bound clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("0E274E5E-5840-4853-9C10-BEB57CE92A0D")]
    public interface IKNmActct
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
