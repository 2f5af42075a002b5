/*
 * Holds seven AccountGroup references for a balance-sheet view of an AccountingRelationship and
 * saves and restores them through custom .NET serialization. The properties only read and write
 * the protected fields, with no checks or recalculation, so any group may be null. GetObjectData
 * writes each field under a fixed key after the base data. The protected deserialization
 * constructor reads the same keys back after the base constructor has run. The key strings are the
 * only link between the two methods, so a key renamed in one must be renamed in the other, or that
 * group comes back null.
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
  public class AccuralAccountingRelationship : AccountingRelationship, IBalanceSheet
    {
      #region Fields
      /// <summary>
      /// Top-level asset group. The current and non-current groups below are separate references,
      /// and nothing in this class keeps them consistent with it.
      /// </summary>
      protected AccountGroup asset;
      protected AccountGroup currentAsset;
      protected AccountGroup nonCurrentAsset;
      protected AccountGroup liability;
      protected AccountGroup currentLiability;
      protected AccountGroup nonCurrentLiability;
      protected AccountGroup ownersEquity;
      #endregion

      #region Constructors
      /// <summary>
      /// Leaves every group null. Groups still null at save time are logged and left out by
      /// GetObjectData.
      /// </summary>
      public AccuralAccountingRelationship()
      {

      }
      #endregion

      #region Properties

      /// <summary>
      /// Plain accessors: setting a group neither validates it nor recomputes anything, unlike the
      /// setters of CashAccountingRelationship.
      /// </summary>
      public AccountGroup Assets
      {
          get { return asset;}
          set { asset = value; }
      }

      public AccountGroup CurrentAssets
      {
          get { return currentAsset;}
          set { currentAsset = value; }
      }

      public AccountGroup NonCurrentAssets
      {
          get { return nonCurrentAsset; }
          set { nonCurrentAsset = value; }
      }

      public AccountGroup Liability
      {
          get { return liability; }
          set { liability = value; }
      }

      public AccountGroup CurrentLiability
      {
          get { return currentLiability; }
          set { currentLiability = value; }
      }

      public AccountGroup NonCurrentLiability
      {
          get { return nonCurrentLiability; }
          set { nonCurrentLiability = value; }
      }

      public AccountGroup OwnersEquity
      {
          get { return ownersEquity; }
          set { ownersEquity = value; }
      }
      #endregion

      #region ISerializable Members

      /// <summary>
      /// Runs the base constructor first so inherited state is restored, then reads each group by
      /// its key. Each read has its own try, so a missing key only prints a message and leaves that
      /// one field null; the remaining groups are still read. Only SerializationException is
      /// caught, so any other failure while reading a value propagates to the formatter.
      /// </summary>
      protected AccuralAccountingRelationship(SerializationInfo info, StreamingContext context) : base(info, context)
      {
          // Gives the same Type as typeof(AccountGroup), taken from a throwaway instance, which
          // requires AccountGroup to have a public parameterless constructor.
          Type at = (new AccountGroup()).GetType();

          //asset
          try
          {
              // The key must match the one written in GetObjectData exactly. For example, a group
              // saved as null is never written, so GetValue throws here, the message is printed
              // and asset stays null.
              asset = (AccountGroup)info.GetValue("AccuralAccountingRelationshipAssets", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - Asset' : " + se.Message.ToString());
          }

          //currentAsset
          try
          {
              currentAsset = (AccountGroup)info.GetValue("AccuralAccountingRelationshipCurrentAssets", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - CurrentAsset' : " + se.Message.ToString());
          }

          //nonCurrentAsset
          try
          {
              nonCurrentAsset = (AccountGroup)info.GetValue("AccuralAccountingRelationshipNonCurrentAssets", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - NonCurrentAsset' : " + se.Message.ToString());
          }

          //liability
          try
          {
              liability = (AccountGroup)info.GetValue("AccuralAccountingRelationshipLiability", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - Liability' : " + se.Message.ToString());
          }

          //currentLiability
          try
          {
              currentLiability = (AccountGroup)info.GetValue("AccuralAccountingRelationshipCurrentLiability", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - CurrentLiability' : " + se.Message.ToString());
          }

          //nonCurrentLiability
          try
          {
              nonCurrentLiability = (AccountGroup)info.GetValue("AccuralAccountingRelationshipNonCurrentLiability", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - NonCurrentLiability' : " + se.Message.ToString());
          }

          //ownersEquity
          try
          {
              ownersEquity = (AccountGroup)info.GetValue("AccuralAccountingRelationshipOwnersEquity", at);
          }
          catch (SerializationException se)
          {
              Console.WriteLine("Missing parameter : 'AccuralAccountingRelationship - OwnersEquity' : " + se.Message.ToString());
          }
      }

      /// <summary>
      /// Demands SerializationFormatter permission of callers under code access security before the
      /// object's data is exposed.
      /// </summary>
      [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
          // Base entries are added first, into the same SerializationInfo as the keys below, so
          // the constructor can read both.
          base.GetObjectData(info, context);
          // When a field is null, the GetType() call in the argument list throws
          // NullReferenceException, which the general catch prints. The key is then absent from
          // the stream, and the field reads back as null.
          try
          {
              info.AddValue("AccuralAccountingRelationshipAssets", asset, asset.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - Asset' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - Asset' : " + e.Message.ToString());
          }

          // Each group has its own try block, so one null or failing group does not stop the rest
          // from being written.
          try
          {
              info.AddValue("AccuralAccountingRelationshipCurrentAssets", currentAsset, currentAsset.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - CurrentAsset' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - CurrentAsset' : " + e.Message.ToString());
          }

          try
          {
              info.AddValue("AccuralAccountingRelationshipNonCurrentAssets", nonCurrentAsset, nonCurrentAsset.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - NonCurrentAsset' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - NonCurrentAsset' : " + e.Message.ToString());
          }

          try
          {
              info.AddValue("AccuralAccountingRelationshipLiability", liability, liability.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - Liability' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - Liability' : " + e.Message.ToString());
          }

          try
          {
              info.AddValue("AccuralAccountingRelationshipCurrentLiability", currentLiability, currentLiability.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - CurrentLiability' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - CurrentLiability' : " + e.Message.ToString());
          }

          try
          {
              info.AddValue("AccuralAccountingRelationshipNonCurrentLiability", nonCurrentLiability, nonCurrentLiability.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - NonCurrentLiability' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - NonCurrentLiability' : " + e.Message.ToString());
          }

          try
          {
              info.AddValue("AccuralAccountingRelationshipOwnersEquity", ownersEquity, ownersEquity.GetType());
          }
          catch (ArgumentNullException ae)
          {
              Console.WriteLine("Argument null exception : 'AccuralAccountingRelationship - OwnersEquity' : " + ae.Message.ToString());
          }
          catch (Exception e)
          {
              Console.WriteLine("Exception : 'AccuralAccountingRelationship - OwnersEquity' : " + e.Message.ToString());
          }
      }

      /// <summary>
      /// Adds nothing of its own; forwarding keeps the base class receiving the callback once the
      /// whole object graph has been restored.
      /// </summary>
      public override void OnDeserialization(Object sender)
      {
          base.OnDeserialization(sender);
      }
      
      #endregion
  }
}
