// Stand-in for Plugin.StoreReview, which is not served: a review request is written out and counted.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview.Abstractions
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }
}

namespace Plugin.StoreReview
{
    public class CrossStoreReview : Abstractions.IStoreReview
    {
        public static CrossStoreReview Current { get; set; } = new CrossStoreReview();

        public int RequestCount { get; private set; }

        public Task RequestReview(bool testMode)
        {
            RequestCount++;
            Console.WriteLine("store review requested");
            return Task.CompletedTask;
        }
    }
}
