/*
 * Brings a local directory in line with a server directory. SyncDirectory runs GetSyncInstructions
 * and then ApplySyncInstructions. GetSyncInstructions lists the server files and drops excluded
 * entries. SyncInstructions then compares that listing with the index file saved in the local
 * directory. ApplySyncInstructions deletes local files, downloads server files in parallel and
 * saves the server listing as the new local index. Both steps share one SyncInstructions object,
 * filled through its SetData callback, so they must run in that order.
 */
using System.Collections;
using System.Collections.Generic;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Web;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.AdminUtil;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.DataUtil
{
   /// <summary>
   /// Carries one sync job: the local and server paths, the server listing (ResultingIndex), and
   /// the lists of files to delete and to download.
   /// </summary>
   public class SyncInstructions
   {
      public string PathLocalFull = "";
      public string PathServerRelative = "";

      public JSONNode LocalIndex = JSONNode.Empty();
      public JSONNode ResultingIndex = JSONNode.Empty();

      public JSONNode SyncingFiles = JSONNode.Empty();
      public JSONNode DeletingFiles = JSONNode.Empty();
      
      public bool SaveAsync;

      public bool GetSyncRequired()
      {
         return SyncingFiles.Count > 0 || DeletingFiles.Count > 0;
      }

      /// <summary>
      /// Serves as the callback of GetSyncInstructions, so the caller's own object receives the
      /// finished plan and the fields that the apply step reads.
      /// </summary>
      public void SetData(SyncInstructions instructions)
      {
         PathLocalFull = instructions.PathLocalFull;
         PathServerRelative = instructions.PathServerRelative;
         SaveAsync = instructions.SaveAsync;
         // LocalIndex is not copied.
         SyncingFiles = instructions.SyncingFiles;
         DeletingFiles = instructions.DeletingFiles;
         ResultingIndex = instructions.ResultingIndex;
      }
      
      /// <summary>
      /// The indexes are compared as serialized text. Equal indexes leave both lists empty, so the
      /// apply step does nothing and the index file is not rewritten. Every other case is a full
      /// replacement: the entries of the local index are deleted and the entries of the server
      /// listing are downloaded. An empty server listing leads only to deletion.
      /// </summary>
      public void GenerateRequiredActions()
      {
         string localIndexPath = PathLocalFull + CachePath.GetDirectoryIndex();
         LocalIndex = JSONNode.LoadFromFile(localIndexPath);
         
         if (LocalIndex.ToString() == ResultingIndex.ToString())
         {
            DBug.Log("No Sync required.", "Prirevo.DataUtil.SyncData::GenerateRequiredActions", VerbosityLevel.Messages);
            return;
         }
         
         // Everything should be deleted and overwritten
         if (JSONNode.IsNullOrEmpty(LocalIndex))
         {
            DBug.Log("No LocalIndex found. Replacing everything..", "Prirevo.DataUtil.SyncData::GenerateRequiredActions", VerbosityLevel.Messages);
            DeletingFiles = LocalIndex;
            SyncingFiles = ResultingIndex;
            return;
         }
         
         // Every file should be deleted recursively, so just do it.
         if (JSONNode.IsNullOrEmpty(ResultingIndex))
         {
            DBug.Log("No Files found on Server. Sync will delete everything.", "Prirevo.DataUtil.SyncData::GenerateRequiredActions", VerbosityLevel.Messages);
            DeletingFiles = LocalIndex;
            return;
         }
         
         DBug.Log("Merge Files (implemented: full replacement)", "Prirevo.DataUtil.SyncData::GenerateRequiredActions", VerbosityLevel.Messages);
         DeletingFiles = LocalIndex;
         SyncingFiles = ResultingIndex;
      }
   }
   
   public class DataSync
   {
      public delegate void SetSyncInstructions(SyncInstructions instructions);
      
      public static IEnumerator SyncDirectory(string pathServerRelative, string pathLocalFull, bool saveAsync, bool recursive = false, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
      {
         SyncInstructions SyncInstructions = new SyncInstructions();
         yield return Core.StartCoroutine(GetSyncInstructions(SyncInstructions.SetData, pathServerRelative, pathLocalFull, saveAsync, recursive, downloadMinimum, excludedDirectories, excludedFiles));
         yield return Core.StartCoroutine(ApplySyncInstructions(SyncInstructions, callback, progressTextCallback, progressFloatCallback));
      }

      public static IEnumerator GetSyncInstructions(SetSyncInstructions callback, string pathServerRelative, string pathLocalFull, bool saveAsync, 
         bool recursive = false, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null)
      {
         SyncInstructions Instructions = new SyncInstructions();
         Instructions.PathLocalFull = pathLocalFull;
         Instructions.PathServerRelative = pathServerRelative;
         Instructions.SaveAsync = saveAsync;

         CallbackValueJSON ServerIndexData = new CallbackValueJSON();
         yield return Core.StartCoroutine(Data.FindFiles(pathServerRelative, recursive, ServerIndexData.Callback));
         // A listing without an answer yields an empty index rather than null, so later comparisons
         // and Count never see null.
         Instructions.ResultingIndex = ServerIndexData.GetData() ?? JSONNode.Empty();
         // A failed listing is no empty server: nothing is synced or deleted.
         if (!JSONNode.IsNullOrEmpty(Instructions.ResultingIndex["www.error"]))
         {
            callback(Instructions);
            yield break;
         }

         // Exclusions are applied to the listing before GenerateRequiredActions compares it with
         // the local index.
         Data.RemoveExcludedFiles(Instructions.ResultingIndex, recursive, downloadMinimum, excludedDirectories, excludedFiles);
         Instructions.GenerateRequiredActions();
         
         callback(Instructions);
      }
      
      public static IEnumerator ApplySyncInstructions(SyncInstructions syncInstructions, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
      {
         // When there is nothing to delete or download, for example with matching indexes or a
         // failed listing, this returns early. It then touches no files, leaves the index alone
         // and does not call callback.
         if (!syncInstructions.GetSyncRequired())
         {
            yield break;
         }

         // Deletion finishes before any download starts. Under full replacement, DeletingFiles
         // lists the same files that SyncingFiles brings back, so the reverse order would remove
         // the fresh downloads.
         yield return Core.StartCoroutine(Data.DeleteFilesFromLocalDirectory(syncInstructions.DeletingFiles, syncInstructions.PathLocalFull));

         ParallelCoroutine runner = new ParallelCoroutine(Core.GetWorldContextObject());
         Data.DownloadFilesFromDirectory(runner, syncInstructions.SyncingFiles, syncInstructions.PathServerRelative, syncInstructions.PathLocalFull, syncInstructions.SaveAsync, callback, progressTextCallback, progressFloatCallback);
         // The index is written only after every parallel download coroutine has finished.
         yield return runner.WaitForAllCoroutines();
         
         // This is the same path that GenerateRequiredActions reads, so the next sync compares
         // against this listing.
         syncInstructions.ResultingIndex.SaveToFile(syncInstructions.PathLocalFull + CachePath.GetDirectoryIndex());

         if (callback != null)
         {
            // The callback receives the serialized list of downloaded files.
            callback(syncInstructions.SyncingFiles.ToString());
         }
      }
   }
}
