/*
 * Empty class: it declares no members, so its instances carry no data.
 */
namespace JaldeZo.Model.UiModels
{
    public class ViewEMSATCertificateUiModel
    {
    }
}
