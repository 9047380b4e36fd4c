// Plays the COM client's part: creates KNmActct as the client would, connects, logs in and makes
// a generic call and a date call. Arguments: host port user password [values...]
using System;
using System.Linq;
using KNmActctBD;

namespace Example
{
    class Program
    {
        static String Show(Object value)
        {
            Object[] values = value as Object[];
            return values == null ? Convert.ToString(value) : "[" + String.Join(", ", values) + "]";
        }

        static int Main(String[] args)
        {
            KNmActct actct = new KNmActct();
            try
            {
                actct.Set_Appserver(args[0], args[1]);
                Object data;
                String error;
                int result = actct.ProgramLogin(new Object[] { args[2], args[3] }, out data, out error);
                Console.WriteLine("ProgramLogin: " + result + " data=" + Show(data) + " error=" + error);
                if (result == 0)
                {
                    result = actct.Generic(args.Skip(4).ToArray<Object>(), out data);
                    Console.WriteLine("Generic: " + result + " data=" + Show(data));
                    Console.WriteLine("BuscarFechaServidor: " + actct.BuscarFechaServidor());
                }
                actct.Dispose();
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.GetType().FullName + ": " + ex.Message);
                return 1;
            }
        }
    }
}
