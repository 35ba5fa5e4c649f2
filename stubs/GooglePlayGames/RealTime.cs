// Stand-in for Play Games real-time rooms: no other player exists here, so a room waits until a test connects a peer.
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient
	{
		void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void AcceptFromInbox(RealTimeMultiplayerListener listener);
		void SendMessageToAll(bool reliable, byte[] data);
		void LeaveRoom();
		Participant GetSelf();
		List<Participant> GetConnectedParticipants();
	}

	public class Player : UserProfile
	{
		public Player(string userName, string id, UnityEngine.Texture2D image) { this.userName = userName; this.id = id; this.image = image; }
	}

	public class Participant
	{
		public string DisplayName { get; }
		public string ParticipantId { get; }
		public Player Player { get; }

		public Participant(string displayName, string participantId, Player player)
		{
			DisplayName = displayName;
			ParticipantId = participantId;
			Player = player;
		}
	}

	// ConnectTestPeer and DeliverTestMessage are for tests only (nothing in the game or host calls them).
	public class RealTimeClient : IRealTimeMultiplayerClient
	{
		public readonly List<byte[]> SentMessages = new List<byte[]>();
		readonly ILocalUser user;
		RealTimeMultiplayerListener listener;
		Participant peer;

		internal RealTimeClient(ILocalUser user) { this.user = user; }

		/// <summary>
		/// minOpponents, maxOpponents and variant are ignored; the real client matches only players
		/// who asked for the same variant.
		/// </summary>
		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Open(listener);
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Open(listener);
		public void AcceptFromInbox(RealTimeMultiplayerListener listener) => Open(listener);

		void Open(RealTimeMultiplayerListener listener)
		{
			this.listener = listener;
			peer = null;
			listener.OnRoomSetupProgress(20);
		}

		/// <summary>
		/// Nothing is sent; messages only pile up in SentMessages.
		/// </summary>
		public void SendMessageToAll(bool reliable, byte[] data) { SentMessages.Add(data); }

		public void LeaveRoom()
		{
			var left = listener;
			listener = null;
			peer = null;
			// OnLeftRoom is called at once and only when a room was open; the real client reports
			// leaving asynchronously.
			left?.OnLeftRoom();
		}

		/// <summary>
		/// Self always has the ID "p_1", and each call builds a new Participant.
		/// </summary>
		public Participant GetSelf() => new Participant(user.userName, "p_1", new Player(user.userName, user.id, user.image));

		public List<Participant> GetConnectedParticipants()
		{
			var all = new List<Participant> { GetSelf() };
			if (peer != null) all.Add(peer);
			all.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
			return all;
		}

		public void ConnectTestPeer(string displayName)
		{
			if (listener == null) return; // no room is open: a late peer finds none
			peer = new Participant(displayName, "p_2", new Player(displayName, "player-2", null));
			listener.OnPeersConnected(new[] { peer.ParticipantId });
			listener.OnRoomConnected(true);
		}

		public void DeliverTestMessage(byte[] data) { listener.OnRealTimeMessageReceived(true, peer.ParticipantId, data); }
	}
}
