/*
 * An Account subtype that adds one optional link to another Account, shows its description as its
 * text, reports the class name "WDB", and saves and restores the link through custom
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero.Financial;
using Brivero.Financial.Ledger;

namespace MireNix.Ledger
{
  [Serializable]
  public class WorkBreakDown : Account, MireNix.Base.IInnerData
  {
    #region Fields
    protected Account accountLink;
    #endregion

    public WorkBreakDown () 
    {

    }

    #region Properties

    /// <summary>
    /// Attaches AccountLinkDropDownConverter as the type converter that designers use when showing
    /// and editing the link.
    /// </summary>
    [TypeConverter(typeof(AccountLinkDropDownConverter))]
    public Account AccountLink
    {
      get { return accountLink;}
      set {accountLink = value;}
    }
    #endregion

    #region Methods
    public override string ToString()
    {
      // Uses the inherited description field; a null description makes this throw
      // NullReferenceException.
      return description.ToString();
    }

    public override string ClassName()
    {
      return "WDB";
    }
    #endregion

    #region ISerializable Members

    /// <summary>
    /// A link saved as null is never written, so GetValue throws here, the message is printed and
    /// accountLink stays null.
    /// </summary>
    protected WorkBreakDown(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      //accountLink
      try
      {
        accountLink = (Account)info.GetValue("WorkBreakDownAccountLink", typeof(Account));
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'WorkBreakDownAccountLink' " + se.Message.ToString());
      }
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      try
      {
        // Writes the key only for a non-null link. A null link is therefore restored as null
        // through the constructor's catch.
        if (accountLink != null)
        {
          info.AddValue("WorkBreakDownAccountLink", accountLink, accountLink.GetType());
        }
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'WorkBreakDownAccountLink' " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'WorkBreakDownAccountLink' " + e.Message.ToString());
      }
    }

    public override void OnDeserialization(Object sender)
    {
      base.OnDeserialization(sender);
    }

    #endregion
  }
}
