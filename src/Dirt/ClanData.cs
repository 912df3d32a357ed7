/*
 * Holds a clan creation draft and the clan records decoded from server JSON. ClanCreater keeps one
 * ClanData draft, which ResetClanData refills and the static clanDataChanged event announces.
 * ClanData reads the summary fields from a JSON dictionary and exposes them read-only through its
 * interfaces. ClanDataDetails adds a member list and sets memberCount to that list's size whenever
 * it adds or removes a member. ClanDataDetailsCache swaps the local player's decoded user data for
 * the live local instance, and IsLocalClan compares a clan with the current clan held by Clans.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt {
    public class ClanCreater : MonoBehaviour
    {
        public int minClanNameLength = 4;
        public int maxClanNameLength = 24;
        public ClanData clanData = new ClanData();

        public void ResetClanData()
        {
            // The draft starts with a random logo from the database and the profile's country, and
            // the name is emptied so the form begins blank.
            clanData.logo = DB.GetItems<ClanLogoInfo>().RandomItem();
            clanData.country = Profile.instance.country;
            clanData.name = string.Empty;
            clanData.ratingRestriction = 0;

            // Raised once after all four fields are set, so listeners only see the fully reset
            // draft.
            MarkAsChanged();
        }

        public static event System.Action clanDataChanged;

        public void MarkAsChanged() {
            clanDataChanged.SafeInvoke();
        }
    }

    //===============================================================
    public class ClanData : IJsonDecoding, IClanData, IClanDataLevel
    {
        // Static data
        public string id;
        public string name;
        public ClanLogoInfo logo;
        public int memberCount;
        public int maxMemberCount;
        public CountryInfo country;
        public int ratingRestriction;

        // Dynamic data
        public int rating;
        public int currentLevel;
        public int currentExp;
        public int nextLevelExp;

        string IServerItem.id { get { return id; } }
        string IClanShortData.name { get { return name; } }
        ClanLogoInfo IClanShortData.logo { get { return logo; } }
        int IClanData.memberCount { get { return memberCount; } }
        int IClanData.maxMemberCount { get { return maxMemberCount; } }
        CountryInfo IClanData.country { get { return country; } }
        int IClanData.ratingRestriction { get { return ratingRestriction; } }
        int IClanData.rating { get { return rating; } }

        int IClanDataLevel.level { get { return currentLevel; } }
        int IClanDataLevel.exp { get { return currentExp; } }
        int IClanDataLevel.nextLevelExp { get { return nextLevelExp; } }

        /// <summary>
        /// Each field gets a default when its key is missing. A missing "clanCountry" falls back to
        /// the database country item with id "XX" rather than null, while a missing logo stays
        /// null.
        /// </summary>
        public virtual void Decode(IDictionary<string, object> jsonObject) {
            id = jsonObject.GetString("_id", string.Empty);

            name = jsonObject.GetString("clanName", string.Empty);
            logo = jsonObject.GetDBItem<ClanLogoInfo>("clanLogo", null);
            memberCount = jsonObject.GetInt32("memberCount", 0);
            maxMemberCount = jsonObject.GetInt32("maxMemberCount", 0);
            country = jsonObject.GetDBItem<CountryInfo>("clanCountry", DB.GetItem<CountryInfo>("XX"));

            rating = jsonObject.GetInt32("rating", 0);
            ratingRestriction = jsonObject.GetInt32("ratingRestriction", 0);
            currentLevel = jsonObject.GetInt32("currentLevel", 0);
            currentExp = jsonObject.GetInt32("currentExp", 0);
            nextLevelExp = jsonObject.GetInt32("nextLevelExp", 0);
        }
    }

    //===============================================================
    public class ClanDataDetails : ClanData, IClanDataDetails
    {
        public List<IClanMember> members = new List<IClanMember>();

        List<IClanMember> IClanDataDetails.members { get { return members; } }

        public override void Decode(IDictionary<string, object> jsonObject) {
            base.Decode(jsonObject);

            // The list is cleared first, so decoding into the same object again replaces the
            // members instead of appending to them. When "members" is absent the list stays empty
            // but memberCount keeps its decoded value. When it is present, each AddUser resets
            // memberCount to the list size, so a decoded memberCount of 5 with three entries ends
            // as 3.
            members.Clear();
            if (jsonObject.ContainsKey("members")) {
                jsonObject.GetChildren<IDictionary<string, object>>("members").ForEach(
                    jo => AddUser(jo.CreateDecoding<UserData>(), jo.GetEnum("role", ClanMemberRoleCode.Member))
                );
            }
        }

        public ClanMember AddUser(UserData userData, ClanMemberRoleCode role) {
            var member = AddUser(userData.id);
            member.role = role;
            member.userData = userData;
            return member;
        }

        /// <summary>
        /// Any member with the same id is removed first, so an id appears at most once, and a
        /// repeated id moves to the end of the list as a new ClanMember object.
        /// </summary>
        public ClanMember AddUser(string memberId) {
            RemoveUser(memberId);

            var member = new ClanMember { id = memberId, clanData = this };
            members.Add(member);

            memberCount = members.Count;

            return member;
        }

        public void RemoveUser(string memberId) {
            members.RemoveAll(m => m.id == memberId);
            memberCount = members.Count;
        }
    }

    //===============================================================
    public class ClanDataDetailsCache : ServerItemCache<IClanDataDetails, ClanDataDetails> {
        protected override ClanDataDetails CreateInstance(IDictionary<string, object> data) {
            // Members whose decoded user data is the local player get LocalPlayerData.instance
            // instead, so views of that entry read the live local profile. Only ClanMember entries
            // with non-null userData are checked.
            var clan = base.CreateInstance(data);

            clan.members
                .SelectOfType<ClanMember>()
                .Where(m => m.userData != null && m.userData.IsLocalPlayer())
                .ForEach(m => m.userData = LocalPlayerData.instance);

            return clan;
        }
    }

    //===============================================================
    public static class ClanDataUtils {
        public static bool IsLocalClan(this IClanShortData data) {
            var clans = AppModules.GetInstance<Clans>();
            if (!clans.hasCurrentClan) return false;
            var localClanId = clans.currentClanData.id;
            // Returns false when there is no current clan or its id is empty, so two clans with
            // empty ids never count as a match.
            return !string.IsNullOrEmpty(localClanId) && data.id == localClanId;
        }
    }
}
