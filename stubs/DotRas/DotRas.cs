// Stand-in for the DotRas library (the Windows RAS wrapper), which no package registry serves.
// It holds only the members CylaNor's Module_Main calls. Phonebook entries and dialled
// connections are kept in memory, so a dial needs its entry, and status and hang-up see the
// connection; no real tunnel is made.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace DotRas
{
    public enum RasPhoneBookType { User }

    public enum RasVpnStrategy { IkeV2Only }

    public enum RasDeviceType { Vpn }

    public class RasDevice
    {
        public static RasDevice GetDeviceByName(string name, RasDeviceType deviceType)
        {
            return new RasDevice();
        }
    }

    public class RasEntry
    {
        public string Name { get; private set; }

        public static RasEntry CreateVpnEntry(string name, string serverAddress, RasVpnStrategy strategy, RasDevice device)
        {
            return new RasEntry { Name = name };
        }
    }

    public class RasEntryCollection : Collection<RasEntry>
    {
        public bool Contains(string name) { return this.Any(x => x.Name == name); }

        public bool Remove(string name)
        {
            RasEntry entry = this.FirstOrDefault(x => x.Name == name);
            return entry != null && Remove(entry);
        }
    }

    public class RasPhoneBook : IDisposable
    {
        static readonly Dictionary<string, RasEntryCollection> Books = new Dictionary<string, RasEntryCollection>();

        public RasEntryCollection Entries { get; private set; }

        public static string GetPhoneBookPath(RasPhoneBookType type)
        {
            return type + "\\rasphone.pbk";
        }

        public void Open(string path)
        {
            lock (Books)
            {
                if (!Books.ContainsKey(path))
                    Books[path] = new RasEntryCollection();
                Entries = Books[path];
            }
        }

        internal static RasEntry Find(string path, string name)
        {
            lock (Books)
                return Books.ContainsKey(path) ? Books[path].FirstOrDefault(x => x.Name == name) : null;
        }

        public void Dispose() { }
    }

    public class RasDialer : IDisposable
    {
        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }
        public NetworkCredential Credentials { get; set; }

        public void Dial()
        {
            if (RasPhoneBook.Find(PhoneBookPath, EntryName) == null)
                throw new InvalidOperationException("The entry " + EntryName + " is not in the phonebook.");
            if (Credentials == null || string.IsNullOrEmpty(Credentials.UserName))
                throw new InvalidOperationException("No credentials were given for " + EntryName + ".");
            RasConnection connection = new RasConnection { EntryName = EntryName };
            lock (RasConnection.Active)
                RasConnection.Active.Add(connection);
        }

        public void Dispose() { }
    }

    public class RasConnection
    {
        internal static readonly List<RasConnection> Active = new List<RasConnection>();

        public string EntryName { get; internal set; }

        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            lock (Active)
                return new List<RasConnection>(Active).AsReadOnly();
        }

        public void HangUp()
        {
            lock (Active)
                Active.Remove(this);
        }
    }
}
