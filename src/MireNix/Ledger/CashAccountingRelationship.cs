/*
 * Holds six AccountCollection references for a cash-based AccountingRelationship and serializes
 * them under fixed keys. Each property setter stores the new collection and then calls Calculate,
 * so any assignment through a property, such as from a property grid, triggers a recalculation.
 * The deserialization constructor writes the fields directly and does not call Calculate.
 * GetObjectData always writes whole collections, while the constructor also accepts an entry
 * holding a single Account and wraps it in a one-item collection. A key renamed on one side must
 * be renamed on the other, or that collection is skipped when reading.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;


using Brivero.Financial;
using Brivero.Financial.Ledger;

using MireNix.Base;

namespace MireNix.Ledger
{
  [Serializable]
  public class CashAccountingRelationship : AccountingRelationship, IOtherCashAccounts
  {
    #region Fields
    protected AccountCollection sales;
    protected AccountCollection salesCosts;
    protected AccountCollection leasing;
    protected AccountCollection leasingCosts;
    protected AccountCollection operatingExpenses;
    protected AccountCollection financeCosts;
    #endregion

    #region Constructors

    /// <summary>
    /// All six collections start null until they are set through the properties or restored from a
    /// stream.
    /// </summary>
    public CashAccountingRelationship()
    {

    }
    #endregion

    #region Properties
    /// <summary>
    /// Names NoneUITypeEditor as the UITypeEditor that designers such as a property grid use for
    /// this property. Each collection property carries the same attribute.
    /// </summary>
    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection Sales
    {
      get { return sales; }
      // Calculate runs after the field is updated, so it sees the new collection. Assigning null
      // still triggers it.
      set { sales = value; Calculate(); }
    }

    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection SalesCosts
    {
      get { return salesCosts; }
      set { salesCosts = value; Calculate(); }
    }

    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection Leasing
    {
      get { return leasing; }
      set { leasing = value; Calculate(); }
    }

    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection LeasingCosts
    {
      get { return leasingCosts; }
      set { leasingCosts = value; Calculate(); }
    }

    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection OperatingExpenses
    {
      get { return operatingExpenses; }
      set { operatingExpenses = value; Calculate(); }
    }

    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public AccountCollection FinanceCosts
    {
      get { return financeCosts; }
      set { financeCosts = value; Calculate(); }
    }
    #endregion

    #region ISerializable Members

    /// <summary>
    /// Walks every entry in the SerializationInfo, including those written by the base class, and
    /// tests each name against all six keys in turn. Entries with other names are skipped. Because
    /// nothing is read by key, an absent key is not reported, and its field simply stays null.
    /// </summary>
    protected CashAccountingRelationship(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Type comparisons below are exact equality, not assignability.
      Type accountSetType = typeof(AccountCollection);
      Type accountType = typeof(Account);

      SerializationInfoEnumerator serInfoEnumerator = info.GetEnumerator();
      while (serInfoEnumerator.MoveNext())
      {
        SerializationEntry serEntry = serInfoEnumerator.Current;

        //sales
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipSales"))
        {
          // Matches only when the recorded type is exactly AccountCollection; the entry is then
          // used as the whole collection.
          if (accountSetType == serEntry.ObjectType)
          {
            sales = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            // Accepts a single Account, or an object whose direct base type is Account, and wraps
            // it in a new collection. For example, a WorkBreakDown entry has BaseType Account, so
            // Sales becomes a one-item collection holding it. A type two levels below Account
            // falls through to the message below.
            sales = new AccountCollection() { serEntry.Value };
          }
          else
          {
            // Any other recorded type is only reported, and the field is left unset.
            Console.WriteLine("Missing parameter : 'CashAccountingRelationship - Sales' : " + serEntry.ObjectType.FullName);
          }
        }

        //salesCosts
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipSalesCosts"))
        {
          if (accountSetType == serEntry.ObjectType)
          {
            salesCosts = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            salesCosts = new AccountCollection() { serEntry.Value };
          }
          else
          {
            Console.WriteLine("Missing parameter : 'CashAccountingRelationship - salesCosts' : " + serEntry.ObjectType.FullName);
          }
        }

        //Leasing
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipLeasing"))
        {
          if (accountSetType == serEntry.ObjectType)
          {
            leasing = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            leasing = new AccountCollection() { serEntry.Value };
          }
          else
          {
            Console.WriteLine("Missing parameter : 'CashAccountingRelationshipLeasing - RelationshipLeasing' : " + serEntry.ObjectType.FullName);
          }
        }

        //LeasingCosts
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipLeasingCosts"))
        {
          if (accountSetType == serEntry.ObjectType)
          {
            leasingCosts = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            leasingCosts = new AccountCollection() { serEntry.Value };
          }
          else
          {
            Console.WriteLine("Missing parameter : 'CashAccountingRelationshipLeasing - LeasingCosts' : " + serEntry.ObjectType.FullName);
          }
        }

        //OperatingExpenses
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipOperatingExpenses"))
        {
          if (accountSetType == serEntry.ObjectType)
          {
            operatingExpenses = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            operatingExpenses = new AccountCollection() { serEntry.Value };
          }
          else
          {
            Console.WriteLine("Missing parameter : 'CashAccountingRelationshipLeasing - OperatingExpenses' : " + serEntry.ObjectType.FullName);
          }
        }

        //FinanceCosts
        if (String.Equals(serEntry.Name, "CashAccountingRelationshipFinanceCosts"))
        {
          if (accountSetType == serEntry.ObjectType)
          {
            financeCosts = (AccountCollection)serEntry.Value;
          }
          else if (accountType == serEntry.ObjectType || accountType == serEntry.ObjectType.BaseType)
          {
            financeCosts = new AccountCollection() { serEntry.Value };
          }
          else
          {
            Console.WriteLine("Missing parameter : 'CashAccountingRelationshipLeasing - FinanceCosts' : " + serEntry.ObjectType.FullName);
          }
        }
      }
    }

    /// <summary>
    /// Demands SerializationFormatter permission of callers under code access security before the
    /// data is exposed.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base entries are added first and share this SerializationInfo with the six keys below,
      // which is why the constructor's name checks must skip them.
      base.GetObjectData(info, context);
      // A null collection makes GetType() throw NullReferenceException, which the general catch
      // prints. That key is left out, and the constructor then leaves the field null on reading.
      try
      {
        // The runtime type is recorded with the value, and the constructor compares exactly this
        // recorded type to choose how to read the entry.
        info.AddValue("CashAccountingRelationshipSales", sales, sales.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - Sales' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - Sales' : " + e.Message.ToString());
      }

      // Separate try blocks mean one failing collection does not stop the others from being
      // written.
      try
      {
        info.AddValue("CashAccountingRelationshipSalesCosts", salesCosts, salesCosts.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - SalesCosts' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - SalesCosts' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("CashAccountingRelationshipLeasing", leasing, leasing.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - Leasing' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - Leasing' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("CashAccountingRelationshipLeasingCosts", leasingCosts, leasingCosts.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - LeasingCosts' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - LeasingCosts' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("CashAccountingRelationshipOperatingExpenses", operatingExpenses, operatingExpenses.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - OperatingExpenses' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - OperatingExpenses' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("CashAccountingRelationshipFinanceCosts", financeCosts, financeCosts.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'CashAccountingRelationship - FinanceCosts' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'CashAccountingRelationship - FinanceCosts' : " + e.Message.ToString());
      }

    }

    /// <summary>
    /// Only forwards the post-deserialization callback, so the base class still receives it after
    /// the graph is restored.
    /// </summary>
    public override void OnDeserialization(Object sender)
    {
      base.OnDeserialization(sender);
    }

    #endregion
  }
}
