/*
 * Two interfaces: an API whose calls take and return loosely typed Hashtable and ArrayList data,
 * and a delegate whose methods receive events.
 */
using System.Collections;

namespace FingerprintPlaySDK.Internal
{
	public interface IFingerprintPlayDelegate {
		void onLoginCompleteEvent();
		
		void onLoadingEvent(bool bLoading);
		
		void onUIOpenEvent();
		
		void onUICompleteEvent(string mode);
		
		void onRedeemGUIDEvent(string guid);
		
		void onAddOwnedItemEvent(bool bSuccess);
		
		void onParentGateEvent(bool isParent, Hashtable details);
		
		void onUploadCompleteEvent(int uploadId, bool bSuccess, string url);
		
		void onGameUpdateEvent(Hashtable game);
	}

	public interface IFingerprintPlayAPI {
		
		/// <summary>
		/// The object given here is the receiver for the IFingerprintPlayDelegate event methods
		/// below.
		/// </summary>
		void initWithDelegate(IFingerprintPlayDelegate callback);
		
		void login();
		
		void showHubButton(bool bShow);
		
		void openHub(string mode, Hashtable data);
		
		void redeemGUID(string guid);
		
		void addOwnedItem(string itemId, bool bVirtual, string receipt);
		
		void addTrophy(string trophy);
		
		void reportScore(long score);
		
		/// <summary>
		/// Results come back as untyped ArrayList and Hashtable, so callers must cast each element
		/// themselves.
		/// </summary>
		ArrayList getOwnedItems();
		
		ArrayList getTrophies();
		
		Hashtable avatarDescription();
		
		void reportProgress(string templateID, Hashtable data);
		
		void sendMessage(string templateID, Hashtable data, bool bInteractive);
		
		void metric(string metricID, Hashtable data);
		
		void metricScreen(string screenID);
		
		void parentGate(Hashtable data);

		void sendMove(Hashtable move);
	}

}
