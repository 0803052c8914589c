/*
 * String extensions for keeping only digits, parsing numbers and pt-BR dates, and formatting and
 * validating Brazilian CPF numbers. FormataCPF and ValidaCPF first strip their input to digits
 * with SomenteNumeros, and ValidaEmail rejects accented text through TemCaracterComAcento before
 * matching its pattern.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MiveVio.Util
{
    public static class UtilText
    {
        public static string SomenteNumeros(this string valor)
        {
            // Null or empty input gives "" rather than null, so further string calls can be
            // chained; "123.456-78" becomes "12345678".
            if (!string.IsNullOrEmpty(valor))
            {
                valor = Regex.Replace(valor, "[^0-9]", "");
            }
            else
            {
                valor = "";
            }

            return valor;
        }

        public static bool IsNumeric(this string valor)
        {
            decimal dummy;
            // Parses with the current culture's number format, so which decimal separator is
            // accepted depends on the device.
            return decimal.TryParse(valor, out dummy);
        }

        public static int ToInt(this string valor)
        {
            return int.Parse(valor);
        }

        public static long ToLong(this string valor)
        {
            return long.Parse(valor);
        }

        public static double ToDouble(this string valor)
        {
            return double.Parse(valor);
        }

        public static DateTime ToDateTime(this string valor)
        {
            // pt-BR reads numeric dates in day/month/year order.
            return DateTime.Parse(valor, new CultureInfo("pt-BR"));
        }

        public static bool IsDate(this string valor)
        {
            DateTime dummy;
            var cultureInfo = new CultureInfo("pt-BR");
            return DateTime.TryParse(valor, cultureInfo, DateTimeStyles.None, out dummy);
        }

        public static string FormataCPF(this string valor)
        {
            valor = valor.SomenteNumeros();

            if (string.IsNullOrEmpty(valor))
            {
                return "";
            }

            // The format pads to 11 digits: "1234567890" gives "012.345.678-90".
            return string.Format(@"{0:000\.000\.000\-00}", valor.ToLong());
        }

        public static string Truncate(this string valor, int qtdeCaracteres)
        {
            if (valor.Length > qtdeCaracteres)
            {
                valor = valor.Substring(0, qtdeCaracteres);
            }

            return valor;
        }

        public static bool ValidaEmail(this string email)
        {
            // In .NET, \w also matches accented letters, so the accent check below is what keeps
            // them out.
            var r = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");

            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            else if (email.TemCaracterComAcento())
            {
                return false;
            }

            return r.IsMatch(email);
        }

        public static bool TemCaracterComAcento(this string valor)
        {
            var regex = new Regex("[ÁÀÂÃÉÈÊÉÈÊÍÓÒÔÕÚÙÛÜÇáàâãéèêíóòôõúùûüç]");
            return regex.IsMatch(valor);
        }

        public static bool ValidaCPF(this string cpf)
        {
            int i;
            string cpfNumerico = cpf.SomenteNumeros();
            string[] cpfInvalidos = { "00000000000", "11111111111", "22222222222", "33333333333", "44444444444", "55555555555", "66666666666", "77777777777", "88888888888", "99999999999", "01234567890" };

            if (cpfNumerico.Length != 11)
            {
                return false;
            }

            // Each listed number passes both checksums below, so it has to be rejected by name.
            if (cpfInvalidos.Contains(cpfNumerico))
            {
                return false;
            }

            //Primeiro digito
            int somaDigitos = 0;
            for (i = 0; i < 9; i++)
            {
                somaDigitos += Convert.ToInt32(cpfNumerico[i].ToString()) * (10 - i);
            }
            // Weights run from 10 down to 2 over the first nine digits. For 111.444.777-35 the sum
            // is 162, 162 % 11 = 8 and 11 − 8 = 3, which matches the tenth digit. Remainders 0 and
            // 1 give 11 or 10, and those count as 0.
            int digitoVerif = 11 - (somaDigitos % 11);
            if (digitoVerif >= 10)
            {
                digitoVerif = 0;
            }

            if (digitoVerif != Convert.ToInt32(cpfNumerico[9].ToString()))
            {
                return false;
            }
            //Segundo digito
            somaDigitos = 0;
            for (i = 0; i < 10; i++)
            {
                somaDigitos += Convert.ToInt32(cpfNumerico[i].ToString()) * (11 - i);
            }

            // Weights run from 11 down to 2 over ten digits, including the first check digit. The
            // same example sums to 204, 204 % 11 = 6, giving 5.
            digitoVerif = 11 - (somaDigitos % 11);
            if (digitoVerif >= 10)
            {
                digitoVerif = 0;
            }

            if (digitoVerif != Convert.ToInt32(cpfNumerico[10].ToString()))
            {
                return false;
            }

            return true;
        }
    }
}
