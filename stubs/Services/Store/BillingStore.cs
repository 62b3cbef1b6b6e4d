// Stand-in for the in-app billing store behind InitializeSoomla (a Soomla store in the real game):
// it records each purchase request and answers it unpaid, unless a test has set it to paid.
using System.Collections.Generic;

public static class BillingStore
{
    private static readonly object Gate = new object();
    private static readonly List<string> requests = new List<string>();
    private static bool paid;

    /// <summary>
    /// The product ids asked for, in order (a copy).
    /// </summary>
    public static IReadOnlyList<string> Requests
    {
        get
        {
            lock (Gate)
            {
                return requests.ToArray();
            }
        }
    }

    /// <summary>
    /// Records the request; true only if a test has set the store to paid.
    /// </summary>
    public static bool Purchase(string productId)
    {
        lock (Gate)
        {
            requests.Add(productId);
            return paid;
        }
    }

    /// <summary>
    /// The only way to make purchases come back paid.
    /// </summary>
    public static void SetPaidForTests(bool paid)
    {
        lock (Gate)
        {
            BillingStore.paid = paid;
        }
    }
}
