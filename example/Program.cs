// Saves a lead with two products, finds it by company name, loads it back and prints it.
// Run against the private database: db/run dotnet run --project example
using System;
using System.Data;
using CRM.Dal;
using CRM.Entity;

/// <summary>
/// The program's exit code reports the outcome: 1 when the save or the search fails, 0 when the
/// lead is saved, found and printed.
/// </summary>
class Program
{
    static int Main()
    {
        NewLead lead = new NewLead
        {
            vcrEnquiryCode = "ENQ-001", CompanyName = "Acme Pumps", vcrFullName = "Asha Rao", Mobile = "9800000000",
            Email = "asha@acme.example", City = "Pune", Country = "India", vcrShortDesc = "Two pump sets",
            dtEnquiryDate = DateTime.Today, dtFollowUpDate = DateTime.Today.AddDays(7), CallType = "Hot", Status = "Open"
        };
        Product[] products = { new Product { ItemName = "Pump set", Size = 50 }, new Product { ItemName = "Pump set", Size = 75 } };

        int retVal = 0, affectedRecords = 0;
        string errorDescription = "";
        // AddRecord reports through its ref arguments, not a return value; any retVal other than
        // zero counts as failure, prints errorDescription and ends the run with exit code 1.
        DLNewLead.AddRecord(lead, products, ref retVal, ref affectedRecords, ref errorDescription);
        if (retVal != 0)
        {
            Console.WriteLine("Save failed: " + errorDescription);
            return 1;
        }

        // The search goes by company name only, so after several runs it can return more than one
        // enquiry; the last one in the list is the one loaded below.
        var found = SearchEnquiry.SearchRecord(new EnquirySearch { CompanyName = "Acme Pumps" });
        if (found == null || found.Count == 0)
        {
            Console.WriteLine("The lead was not found.");
            return 1;
        }
        SearchResult hit = found[found.Count - 1];
        Console.WriteLine("Found enquiry " + hit.EnquiryId + " (" + hit.EnquiryCode + ") for " + hit.CompanyName
            + ", " + hit.FirstName + ", " + hit.CityName + ", status " + hit.vcrStatus);

        DataSet loaded = DLNewLead.GetNewLead(hit.EnquiryId);
        // Tables[0] holds the enquiry row and Tables[1] its product lines; Rows[0] throws if the
        // enquiry row is absent, and the cast to DateTime throws if dtFollowUpDate is DBNull.
        DataRow row = loaded.Tables[0].Rows[0];
        Console.WriteLine("Loaded: " + row["vcrEnquiryCode"] + ", " + row["vcrShortDesc"] + ", follow up on "
            + ((DateTime)row["dtFollowUpDate"]).ToShortDateString());
        foreach (DataRow product in loaded.Tables[1].Rows)
            Console.WriteLine("  product line " + product["intProductId"] + ": " + product["ItemName"] + ", size " + product["Size"]);
        return 0;
    }
}
