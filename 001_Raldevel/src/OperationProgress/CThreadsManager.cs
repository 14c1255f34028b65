/*
 * Creates threads from a ThreadStart or from a CMethod, optionally wrapped in a
 * CBackgroundOperation that carries a name, category, description and progress object. The Start
 * variants also start the thread at once. Every thread is made through the virtual
 * CreateThread(ThreadStart), so a subclass that overrides it changes thread creation for all
 * methods here.
 */
using System.Threading;
using DraroVel;

namespace OperationProgress
{
    public class CThreadsManager
    {
        private static CThreadsManager Instance_;

        public CThreadsManager()
        {
        }

        public static CThreadsManager Instance
        {
            // Creates one shared instance on first access; the public constructor still allows
            // separate instances.
            get
            {
                if (Instance_ == null) Instance_ = new CThreadsManager();
                return Instance_;
            }
        }

        public CBackgroundOperation CreateBackgroundOperation(ThreadStart threadStart, string name, string category, string description)
        {
            CBackgroundOperation operation = new CBackgroundOperation(name, category, description, true, false);
            // The thread is returned unstarted; the caller starts it through OperationThread.
            operation.OperationThread = CreateThread(threadStart);
            return operation;
        }

        public CBackgroundOperation CreateBackgroundOperation(CMethod method, COperationProgress op, string name, string category, string description)
        {
            CBackgroundOperation operation = new CBackgroundOperation(name, category, description, true, false);
            operation.OperationThread = CreateThread(method);
            operation.OperationProgress = op;
            return operation;
        }

        public void StartBackgroundOperation(CMethod method, COperationProgress op, string name, string category, string description)
        {
            CBackgroundOperation operation = CreateBackgroundOperation(method, op, name, category, description);
            operation.OperationThread.Start();
        }

        public void StartBackgroundOperation(ThreadStart threadStart, string name, string description)
        {
            // This overload passes null as the category.
            CBackgroundOperation operation = CreateBackgroundOperation(threadStart, name, null, description);
            operation.OperationThread.Start();
        }

        public void StartThread(ThreadStart method) { CreateThread(method).Start(); }
        public void StartThread(CMethod method) { CreateThread(method).Start(); }

        public virtual Thread CreateThread(ThreadStart method)
        {
            Thread thread = new Thread(method);
            return thread;
        }

        public Thread CreateThread(CMethod method)
        {
            // The thread runs the method with the arguments stored in the CMethod and discards its
            // result.
            ThreadStart threadStart = new ThreadStart(method.InvokeNoReturn);
            return CreateThread(threadStart);
        }
    }
}
