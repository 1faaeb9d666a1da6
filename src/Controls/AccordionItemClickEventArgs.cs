/*
 * An event-arguments type for an accordion item click that carries no data.
 */
using System;

namespace JaldeZo.Controls
{
    public class AccordionItemClickEventArgs : EventArgs
    {
    }
}
