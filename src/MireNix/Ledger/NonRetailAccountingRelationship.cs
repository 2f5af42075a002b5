/*
 * Holds four AccountGroup references (income, expenses, other income and other expenses) for a
 * non-retail trading and profit-and-loss view of an AccountingRelationship, and saves and restores
 * them through custom serialization. The properties are plain accessors with no checks.
 * GetObjectData writes each group under a key prefixed with the class name. The protected
 * constructor reads the same keys back after the base constructor, so the two key lists must stay
 * identical.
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
  public class NonRetailAccountingRelationship : AccountingRelationship, INonRetailTradingStatement, IProfitAndLoss
  {
    #region Fields
    /// <summary>
    /// All four groups start null. A group still null at save time is not written and reads back as
    /// null.
    /// </summary>
    protected AccountGroup income;
    protected AccountGroup expenses;
    protected AccountGroup otherIncome;
    protected AccountGroup otherExpenses;
    #endregion

    #region Constructors
    public NonRetailAccountingRelationship()
    {

    }
    #endregion

    #region Properties

    public AccountGroup Income
    {
      get { return income;}
      set { income = value; }
    }

    /// <summary>
    /// The getter returns the stored group; the stored group is also saved and restored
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
    /// Base state is restored first. Each group is then read in its own try, so a missing key only
    /// prints a message and leaves that one field null. Exception types other than
    /// SerializationException from GetValue are not caught.
    /// </summary>
    protected NonRetailAccountingRelationship(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Equivalent to typeof(AccountGroup); building the instance requires a public parameterless
      // constructor.
      Type at = (new AccountGroup()).GetType();

      //income
      try
      {
        income = (AccountGroup)info.GetValue("NonRetailAccountingRelationshipIncome", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'NonRetailAccountingRelationship - Income' : " + se.Message.ToString());
      }

      //expenses
      try
      {
        // Must match the expenses key written in GetObjectData, or expenses always reads back
        // null.
        expenses = (AccountGroup)info.GetValue("NonRetailAccountingRelationshipExpenses", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'NonRetailAccountingRelationship - Expense' : " + se.Message.ToString());
      }

      //otherIncome
      try
      {
        otherIncome = (AccountGroup)info.GetValue("NonRetailAccountingRelationshipOtherIncome", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'NonRetailAccountingRelationship - OtherIncome' : " + se.Message.ToString());
      }

      //otherExpenses
      try
      {
        otherExpenses = (AccountGroup)info.GetValue("NonRetailAccountingRelationshipOtherExpenses", at);
      }
      catch (SerializationException se)
      {
        Console.WriteLine("Missing parameter : 'NonRetailAccountingRelationship - otherExpenses' : " + se.Message.ToString());
      }
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base entries go first into the same SerializationInfo as the group keys.
      base.GetObjectData(info, context);
      // If income is null, income.GetType() throws NullReferenceException, which the general
      // handler catches and prints. The key is skipped. On load, GetValue throws
      // SerializationException, which the constructor prints before leaving income null.
      try
      {
        info.AddValue("NonRetailAccountingRelationshipIncome", income, income.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'NonRetailAccountingRelationship - Income' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'NonRetailAccountingRelationship - Income' : " + e.Message.ToString());
      }

      // One try per group, so a failure on one group still lets the following groups be written.
      try
      {
        info.AddValue("NonRetailAccountingRelationshipExpenses", expenses, expenses.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'NonRetailAccountingRelationship - Expenses' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'NonRetailAccountingRelationship - Expenses' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("NonRetailAccountingRelationshipOtherIncome", otherIncome, otherIncome.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'NonRetailAccountingRelationship - OtherIncome' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'NonRetailAccountingRelationship - OtherIncome' : " + e.Message.ToString());
      }

      try
      {
        info.AddValue("NonRetailAccountingRelationshipOtherExpenses", otherExpenses, otherExpenses.GetType());
      }
      catch (ArgumentNullException ae)
      {
        Console.WriteLine("Argument null exception : 'NonRetailAccountingRelationship - OtherExpenses' : " + ae.Message.ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception : 'NonRetailAccountingRelationship - OtherExpenses' : " + e.Message.ToString());
      }
    }

    /// <summary>
    /// Only forwards the callback, so the base class still runs its post-deserialization step.
    /// </summary>
    public override void OnDeserialization(Object sender)
    {
      base.OnDeserialization(sender);
    }
    
    #endregion
  }
}
