/*
 * Declares the delegate type for handlers that receive AccordionItemClickEventArgs.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
  public delegate void ClickEventHandler(object sender, AccordionItemClickEventArgs e);
}
