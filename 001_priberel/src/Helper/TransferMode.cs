/*
 * Internal transfer kinds with None as 0, distinct from Database.TransferMode.
 */
namespace priberel.Helper
{
    internal enum TransferMode
    {
        None = 0,
        Project = 1,
        Update = 2
    }
}
