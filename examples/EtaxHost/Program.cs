using System;
using System.IO;
using System.Windows.Forms;
using EtaxSignInterop;

// Does the part of the COM host that loads EtaxClient (EtaxSignInterop): creates the control, sets MST and calls its methods in
// turn, against the TVAN service named in EtaxHost.exe.config. The dialogs the calls open are for a user to close.
// Usage: EtaxHost.exe <user> <password>   (the TVAN account of MST 0100000001)
class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: EtaxHost <user> <password>");
            return 2;
        }
        string user = args[0], pass = TVAN.Data.Encrypt.MD5(args[1]);
        string mst = "0100000001", dir = Application.StartupPath, data = dir + "\\Data\\" + mst;
        EtaxClient client = new EtaxClient();
        client.MST = mst;

        string msgID = "";
        string receipt = client.SendToKhaiXml(mst, "10100", "Tờ khai 01/GTGT", File.ReadAllText(data + "\\Import\\tk01.xml"), user, pass, ref msgID);
        Console.WriteLine("SendToKhaiXml: " + receipt + " (msgID " + msgID + ")");
        Console.WriteLine("ConfirmSendToKhaiXml: " + client.ConfirmSendToKhaiXml(msgID, user, pass));
        Console.WriteLine("GetTTSoThue: " + client.GetTTSoThue(mst, "10100"));

        string pdf = "", ntdt = "";
        Console.WriteLine("CreateFile: " + client.CreateFile(data + "\\data.xml", dir, mst, "1", "01", ref pdf, "0") + " " + pdf);
        Console.WriteLine("CreateFileNTDT: " + client.CreateFileNTDT(data + "\\data.xml", dir, mst, "2", "03001", ref ntdt, "3") + " " + ntdt);
        client.ViewFile(dir + pdf, "0", "01");
        Console.WriteLine("ViewFile: " + pdf);
        client.ViewFileXML(data + "\\Import\\tk01.xml", "01");
        Console.WriteLine("ViewFileXML: tk01.xml");

        // The tax agent 0100000002 registers, signing with its own certificate.
        Console.WriteLine("SendToKhaiDangKyDLT: " + client.SendToKhaiDangKyDLT("0100000002", dir + "\\DangKyDaiLy.htm", dir + "\\DangKyDaiLy.xml",
            File.ReadAllText(dir + "\\DangKyDaiLy.xml"), true, "0"));

        client.CallDec();
        Console.WriteLine("CallDec: closed");
        client.CallChangePass();
        Console.WriteLine("CallChangePass: closed");
        client.CallQuanLyVanBan(mst, "10100", "Cục Thuế Hà Nội", 1);
        Console.WriteLine("CallQuanLyVanBan: closed");
        return 0;
    }
}
