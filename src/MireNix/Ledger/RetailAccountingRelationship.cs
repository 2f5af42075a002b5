/*
 * Holds five AccountGroup references for a retail trading-statement view of an
 * AccountingRelationship. These are the same income, expenses, other-income and other-expenses
 * groups as the non-retail relationship, plus a cost-of-goods-sold group. The properties are plain
 * accessors with no validation or recalculation. GetObjectData writes each group after the base
 * data under a key prefixed with the class name. The protected constructor reads those keys back
 * in the same order after the base constructor, and the key strings in both methods must match, or
 * a group reads back as null.
 */
using System;


using Brivero.Financial;
using Brivero.Financial.Ledger;

using System.Data;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Drawing.Design;

namespace MireNix.Ledger
{
  [Serializable]
  public class RetailAccountingRelationship : AccountingRelationship, IRetailTradingStatement
  {
    #region Fields
    /// <summary>
    /// Every group starts null. Groups still null at save time are logged and left out of the
    /// stream.
    /// </summary>
    protected AccountGroup income;
    protected AccountGroup costOfGoodsSold;
    protected AccountGroup expenses;
    protected AccountGroup otherIncome;
    protected AccountGroup otherExpenses;
    #endregion

    #region Constructors
    public RetailAccountingRelationship()
    {

    }
    #endregion

    #region Properties

    public AccountGroup Income
    {
      get { return income; }
      set { income = value; }
    }

    /// <summary>
    /// A plain accessor like the others. Cost of goods sold is kept as its own group and is not
    /// derived from the other groups in this class.
    /// </summary>
    public AccountGroup CostOfGoodsSold
    {
      get { return costOfGoodsSold; }
      set { costOfGoodsSold = value; }
    }

    /// <summary>
    /// The getter returns the group that was assigned; the stored group is saved and restored
    /// through the field.
    /// </summary>
    public AccountGroup Expenses
    {
      get { return expenses; }
      set { expenses = value; }
    }

    public AccountGroup OtherIncome
    {
      get { return otherIncome; }
      set { otherIncome = value; }
    }

    public AccountGroup OtherExpenses
    {
      get { return otherExpenses; }
      set { otherExpenses = value; }
    }
    #endregion

    #region ISerializable Members

    /// <summary>
    /// Reads after the base constructor. Each group has its own try, so a missing key prints a
    /// message, leaves only that field null, and reading carries on with the next group.
    /// </summary>
    protected RetailAccountingRelationship(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // The same Type as typeof(AccountGroup), taken from a fresh instance, so AccountGroup needs
      // a public parameterless constructor.
      Type at = (new AccountGroup()).GetType();

      //income
      try
      {
        income = (AccountGroup)info.GetValue("RetailAccountingRelationshipIncome", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'RetailAccountingRelationship - Income' : " + se.Message.ToString());
      }

      //costOfGoodsSold
      try
      {
        // The key must match the one used for cost of goods sold in GetObjectData.
        costOfGoodsSold = (AccountGroup)info.GetValue("RetailAccountingRelationshipCostOfGoodsSold", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'RetailAccountingRelationship - costOfGoodsSold' : " + se.Message.ToString());
      }

      //expenses
      try
      {
        expenses = (AccountGroup)info.GetValue("RetailAccountingRelationshipExpenses", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'RetailAccountingRelationship - Expenses' : " + se.Message.ToString());
      }

      //otherIncome
      try
      {
        otherIncome = (AccountGroup)info.GetValue("RetailAccountingRelationshipOtherIncome", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'RetailAccountingRelationship - OtherIncome' : " + se.Message.ToString());
      }

      //otherExpenses
      try
      {
        otherExpenses = (AccountGroup)info.GetValue("RetailAccountingRelationshipOtherExpenses", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'RetailAccountingRelationship - OtherExpenses' : " + se.Message.ToString());
      }
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base entries are added first, in the same SerializationInfo as the keys below.
      base.GetObjectData(info, context);
      // A null group throws NullReferenceException at GetType(), which the general catch prints.
      // The key is skipped, and the constructor then reads that group back as null.
      try
      {
        info.AddValue("RetailAccountingRelationshipIncome", income, income.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'RetailAccountingRelationship - Income' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'RetailAccountingRelationship - Income' : " + e.Message.ToString());
      }

      // One try per group, so a failure on one group still lets the remaining ones be written.
      try
      {
        info.AddValue("RetailAccountingRelationshipCostOfGoodsSold", costOfGoodsSold, costOfGoodsSold.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'RetailAccountingRelationship - CostOfGoodsSold' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'RetailAccountingRelationship - CostOfGoodsSold' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("RetailAccountingRelationshipExpenses", expenses, expenses.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'RetailAccountingRelationship - Expenses' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'RetailAccountingRelationship - Expenses' : " + e.Message.ToString());
      }


      try
      {
        info.AddValue("RetailAccountingRelationshipOtherIncome", otherIncome, otherIncome.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'RetailAccountingRelationship - OtherIncome' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'RetailAccountingRelationship - OtherIncome' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("RetailAccountingRelationshipOtherExpenses", otherExpenses, otherExpenses.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'RetailAccountingRelationship - OtherExpenses' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'RetailAccountingRelationship - OtherExpenses' : " + e.Message.ToString());
      }
    }

    /// <summary>
    /// Only forwards the callback, so the base class still receives it after the graph is restored.
    /// </summary>
    public override void OnDeserialization(Object sender)
    {
      base.OnDeserialization(sender);
    }
    
    #endregion
  }
}
