/*
 * Console harness that runs the Logic outside the service: it initializes once, then calls
 * TenSecondEvent every 100 ms without end, printing each failure on the same line and carrying on.
 */
using System;
using IntegrationUtil.Logic;

namespace VallaTro.Service
{
    class Test
    {
        static void Main(string[] args)
        {
            Logic logic = new Logic(ApplicationMode.ValnetraWebApi);
            try
            {
                logic.ReInit();
                while (true)
                {
                    try
                    {
                        logic.TenSecondEvent();
                    }
                    catch (Exception ex)
                    {
                        Console.Write(" " + ex.Message);
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Only a failure in the first ReInit reaches here and ends the run; the finally
                // block still stops the Logic.
                Console.WriteLine(ex.Message);
                return;
            }
            finally
            {
                logic.Stop();
            }
        }
    }
}
