/*
 * Keeps an in-memory list of Issue records stored in "Storage/data.xml" under the user's personal
 * folder, with an "Attachments" folder beside it. The constructor creates both folders, loads the
 * saved issues, and if the file does not exist yet adds six sample issues to memory only.
 * EditAsync, DeleteAsync and ChangeTypeAsync change that list and rewrite the whole file through
 * Save; GetIssues hands out the list itself. The async methods contain no await, so they run
 * synchronously and return already-completed tasks.
 */
using HazMat.Model;
using Newtonsoft.Json;
using OSHA.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace HazMat.Forms.Tools
{
    public class IssueService
    {
        private string _storageFilePath;
        public string StorageDirectory { get; }
        public string AttachmentsDirectory { get; }
        /// <summary>
        /// The one shared list behind every method. GetIssues returns this same instance, so
        /// callers see later edits and their own changes to it affect what Save writes.
        /// </summary>
        private List<Issue> _issues = new List<Issue>();

        public IssueService()
        {
            string documentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            var issuesDirectory = Path.Combine(documentDirectory, "Storage");
            var samplesImagesDirectory = Path.Combine(issuesDirectory, "Attachments");

            if (!Directory.Exists(issuesDirectory))
            {
                Directory.CreateDirectory(issuesDirectory);
            }

            if (!Directory.Exists(samplesImagesDirectory))
            {
                Directory.CreateDirectory(samplesImagesDirectory);
            }

            StorageDirectory = issuesDirectory;
            AttachmentsDirectory = samplesImagesDirectory;
            _storageFilePath = Path.Combine(issuesDirectory, "data.xml");
            // Loading runs before the existence check; when the file is missing, Load's null
            // branch leaves the list empty.
            _issues.AddRange(Load());

            // The samples are not written here. Until some edit calls Save the file stays missing,
            // so each start rebuilds six samples with new Guids. After the first Save they are
            // read from disk like any other issue.
            if (!File.Exists(_storageFilePath))
            {
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "First Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "Second Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "Third Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "Fourth Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "Fifth Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
                _issues.Add(
                    new Issue()
                    {
                        Id = Guid.NewGuid().ToString(),
                        CreationDate = DateTime.Now,
                        Title = "Sixth Issue(Sample)",
                        Description = "This is an issue description.",
                        IssueType = IssueType.Unknown.ToString(),
                        Priority = IssuePriority.Medium.ToString()
                    }
                );
            }
        }

        public List<Issue> GetIssues()
        {
            return _issues;
        }

        public async Task EditAsync(Issue issue)
        {
            // An empty Id marks a new issue. The passed object itself gets a new Guid and is
            // appended, so the caller can read the assigned Id afterwards.
            if (string.IsNullOrEmpty(issue.Id))
            {
                issue.Id = Guid.NewGuid().ToString();
                _issues.Add(issue);
                Save();
            }
            else
            {
                // For an existing Id the stored object is swapped for the passed one at the same
                // position. An Id not in the list changes nothing and writes nothing.
                var original = _issues.Find(x => x.Id == issue.Id);
                if (original != null)
                {
                    _issues[_issues.IndexOf(original)] = issue;
                    Save();
                }
            }
        }

        public async Task DeleteAsync(string id)
        {
            // An unknown id is a no-op with no write.
            var original = _issues.Find(x => x.Id == id);
            if (original != null)
            {
                _issues.Remove(original);
                Save();
            }
        }

        public async Task ChangeTypeAsync(string id)
        {
            var original = _issues.Find(x => x.Id == id);
            if (original != null)
            {
                // Toggles the type: Unknown becomes Reported, and any other value, Reported
                // included, becomes Unknown.
                original.IssueType = original.IssueType == IssueType.Unknown.ToString() ? IssueType.Reported.ToString() : IssueType.Unknown.ToString();
                Save();
            }
        }

        /// <summary>
        /// Deserializes the saved list. A null result gives an empty list, and blank IssueType and
        /// Priority values are filled with Unknown and Medium so older records compare cleanly in
        /// ChangeTypeAsync.
        /// </summary>
        private List<Issue> Load()
        {
            var storage = new App.Tools.FileStorage();
            var items = storage.DeSerializeObject<List<Issue>>(_storageFilePath);
            if (items == null)
            {
                return new List<Issue>();
            }
            else
            {
                foreach (var item in items)
                {
                    item.IssueType = string.IsNullOrEmpty(item.IssueType) ? IssueType.Unknown.ToString() : item.IssueType;
                    item.Priority = string.IsNullOrEmpty(item.Priority) ? IssuePriority.Medium.ToString() : item.Priority;
                }
                return items;
            }
        }

        /// <summary>
        /// Writes the full current list on every change; nothing is appended to the existing file.
        /// </summary>
        private void Save()
        {
            var storage = new App.Tools.FileStorage();
            storage.SerializeObject(_issues, _storageFilePath);
        }
    }
}
