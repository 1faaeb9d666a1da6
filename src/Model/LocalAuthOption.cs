/*
 * Lists the local authentication choices: none, fingerprint or Face ID.
 */
namespace JaldeZo.Model
{
    public enum LocalAuthOption
    {
        None,
        Fingerprint,
        FaceId
    }
}
