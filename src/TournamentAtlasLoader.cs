using UnityEngine;

/// <summary>
/// This loads tournament atlas files and overrides the reference atlas with the files for the current game!
/// </summary>
public class TournamentAtlasLoader : MonoBehaviour
{		
		public UIAtlas referenceAtlas;
		/// <summary>
		/// Never read or set.
		/// </summary>
		private static bool alreadyPerformed = false;
		
		private string filePath = string.Empty;		

		void Start()
		{
				LoadCorrectAtlas();
		}
	
		protected virtual void LoadCorrectAtlas()
		{
				if(referenceAtlas == null)
				{
						Debug.LogError("TournamentAtlasLoader. ReferenceAtlas is null");
						return;
				}
				// Each game supplies its own atlas prefab, named after its game path.
				filePath = "GlobalTournament_Atlas_" + SlotsApp.GamePathName;
				referenceAtlas.replacement = SlotsResources.Load<UIAtlas>(filePath, ".prefab", true);
				// Makes widgets that use the reference atlas redraw with the replacement.
				referenceAtlas.MarkAsDirty();
		}
}
