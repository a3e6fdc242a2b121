/*
 * Keeps the trophy set for the current game type and records awards. Init points the shared
 * _trophies array at the baseball or basketball set, which Reset, Find, Award and AllTrophies all
 * read, so Init must run before any of them. An award first checks the platform's prior awards in
 * FPHelper.UserTrophies; a match restores that date silently, otherwise the trophy gets the
 * current UTC time, is queued for a notification and is reported through FPHelper.AwardTrophy.
 * Screens drain that queue oldest first through PopPendingNotification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// One trophy's award state, plus optional progress read live from a counter delegate; Name and
/// Description are localized keys built by appending " Name" or " Desc" to the id.
/// </summary>
internal class Trophy {
    private Func<int> _value;

    internal Trophy(string id) {
        Id = id;
        Date = DateTime.MinValue;
        Awarded = false;
        Max = 1;
        _value = null;
    }

    internal Trophy(string id, int max, Func<int> valueFunc) {
        Id = id;
        Date = DateTime.MinValue;
        Awarded = false;
        Max = max;
        _value = valueFunc;
    }

    internal string Id { get; private set; }
    internal bool Awarded { get; private set; }
    internal DateTime Date { get; private set; }

    internal string Name {
        get { return Loc.Get(Id + " Name"); }
    }

    internal string Description {
        get { return Loc.Get(Id + " Desc"); }
    }

    internal string Thumbnail {
        // The award state picks the image, e.g. "Baseball Trophy03" gives "Trophies/Baseball
        // Trophy03_0" until awarded and "_1" after.
        get { return "Trophies/" + Id + (Awarded ? "_1" : "_0"); }
    }

    internal int Max { get; private set; }

    internal int Value
    {
        // An awarded trophy, or one with no counter, reports Max so it reads as complete;
        // otherwise the counter is read on every access, e.g. 4 baseball wins gives 4 of 10.
        get { return Awarded || _value == null ? Max : _value(); }
    }

    /// <summary>
    /// Clears only the award state; Max and the counter delegate are kept.
    /// </summary>
    internal void Reset() {
        Date = DateTime.MinValue;
        Awarded = false;
    }

    internal void AwardInternal(DateTime date) {
        Awarded = true;
        Date = date;
    }
}

internal class Trophies {
    /// <summary>
    /// While false, Award looks for a prior platform award before granting a new one.
    /// </summary>
    private const bool IgnorePriorAwards = false;
    /// <summary>
    /// Both sets hold exactly ten trophies, the count Reset walks.
    /// </summary>
    private const int MaxTrophies = 10;

    private static Trophy[] _trophies;
    private static List<Trophy> _pendingNotifications = new List<Trophy>();

    private static Trophy[] _baseballTrophies = new Trophy[] {
        new Trophy("Baseball Trophy00"),
        new Trophy("Baseball Trophy01"),
        new Trophy("Baseball Trophy02"),
        new Trophy("Baseball Trophy03", 10, () => Profile.instance.baseballWins),
        new Trophy("Baseball Trophy04"),
        new Trophy("Baseball Trophy05"),
        new Trophy("Baseball Trophy06"),
        new Trophy("Baseball Trophy07", 1000, () => Profile.instance.strikesPitched),
        new Trophy("Baseball Trophy08", 100, () => Profile.instance.homeRuns),
        new Trophy("Baseball Trophy09")
    };

    private static Trophy[] _basketballTrophies = new Trophy[] {
        new Trophy("Basketball Trophy00"),
        new Trophy("Basketball Trophy01"),
        new Trophy("Basketball Trophy02"),
        new Trophy("Basketball Trophy03", 20, () => Profile.instance.basketballWins),
        new Trophy("Basketball Trophy04"),
        new Trophy("Basketball Trophy05"),
        new Trophy("Basketball Trophy06", 200, () => Profile.instance.slamDunks),
        new Trophy("Basketball Trophy07", 2000, () => Profile.instance.threePointers),
        new Trophy("Basketball Trophy08"),
        new Trophy("Basketball Trophy09")
    };

    /// <summary>
    /// Any other game type leaves _trophies as it was.
    /// </summary>
    internal static void Init() {
        string setName = Global.GameType.ToString();
        switch (Global.GameType) {
            case GameType.Baseball:
                _trophies = _baseballTrophies;
                break;
            case GameType.Basketball:
                _trophies = _basketballTrophies;
                break;
        }
    }

    internal static void OnLogin() {
        Reset();
    }

    internal static void Reset() {
        for (int i = 0; i < MaxTrophies; ++i)
            _trophies[i].Reset();
    }

    /// <summary>
    /// Linear search by exact id; returns the first match, or null if none.
    /// </summary>
    internal static Trophy Find(string trophyId) {
        Trophy trophy = null;

        for (int i = 0; i < _trophies.Length; ++i) {
            if (_trophies[i].Id == trophyId) {
                trophy = _trophies[i];
                break;
            }
        }

        return trophy;
    }

    internal static void Award(BaseballTrophy trophy) {
        // The prefix comes from the current game type, not from the enum passed in; value 3 during
        // a baseball game gives "Baseball Trophy03".
        Award(string.Format("{0} Trophy{1:00}", Global.GameType, (int)trophy));
    }

    internal static void Award(BasketballTrophy trophy) {
        Award(string.Format("{0} Trophy{1:00}", Global.GameType, (int)trophy));
    }

    private static void Award(string trophyId) {
        Trophy trophy = Find(trophyId);
        if (trophy == null) {
            Debug.Log("Unknown trophy " + trophyId);
            return;
        }
        // An already awarded trophy gets no second notification or platform call.
        if (trophy.Awarded)
            return;

        if (!IgnorePriorAwards) {
            ReadOnlyCollection<Trophy> prior = FPHelper.UserTrophies;
            if (prior != null) {
                foreach (var t in prior) {
                    if (t.Id == trophyId) {
                        // Keeps the platform's original date and returns without queueing a
                        // notification, so an award the platform already holds is not announced
                        // again.
                        trophy.AwardInternal(t.Date);
                        return;
                    }
                }
            }
        }

        trophy.AwardInternal(DateTime.UtcNow);
        _pendingNotifications.Add(trophy);
        FPHelper.AwardTrophy(trophyId);
    }

    internal static ReadOnlyCollection<Trophy> AllTrophies
    {
        // Array.AsReadOnly wraps the live array without copying, so later award changes show
        // through.
        get { return Array.AsReadOnly(_trophies); }
    }

    internal static bool Enabled {
        get { return false; }
    }

    internal static bool HasPendingNotifications
    {
        get { return _pendingNotifications.Count > 0; }
    }

    internal static Trophy PopPendingNotification()
    {
        // Removing from the front makes this first in, first out; null when the queue is empty.
        if (_pendingNotifications.Count > 0)
        {
            var trophy = _pendingNotifications[0];
            _pendingNotifications.RemoveAt(0);
            return trophy;
        }
        return null;
    }
}
