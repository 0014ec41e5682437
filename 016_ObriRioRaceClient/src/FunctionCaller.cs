/*
 * Blocks the calling thread, calling a boolean callback every 250 ms until it returns true.
 */
using System.Threading;

namespace ObriRio.RaceClient
{
    public class FunctionCaller
    {
        public delegate bool FunctionToCall();
        private FunctionToCall functionToCall;
        public FunctionCaller(FunctionToCall function)
        {
            functionToCall = function;
        }
        public void StartCalling()
        {
            while (!functionToCall())
            {
                Thread.Sleep(250);
            }
        }
    }
}
