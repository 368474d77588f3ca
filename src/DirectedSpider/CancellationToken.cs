namespace DirectedSpider
{
    [System.Runtime.Remoting.Contexts.Synchronization(true)]
    public class CancellationToken
    {
        public bool IsCancelled;
    }
}
