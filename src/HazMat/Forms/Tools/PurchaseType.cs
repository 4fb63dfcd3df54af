/*
 * Enums for the kind of in-app purchase and its outcome.
 */
namespace HazMat.Forms.Tools
{
    public enum PurchaseType { inappnonconsumable }

    public enum PurchaseStatus { NoConnectionToBilling, Activated, PurchaseFailed }
}
