/*
 * Declares a disable notice, an update prompt carrying a link, and an update action taking that
 * link and a source.
 */
using System;

namespace AlteDor.Utility.Interfaces
{
    public interface IShowDialog
    {
        void showDisableMessage(String title, string message,string ok,bool canselable);
        void showUpdateMessage(String title, string message, string ok, string cancel, bool canselable,string updateLink);
        void DoUpdate(string updateLink, String Source);
    }
}
