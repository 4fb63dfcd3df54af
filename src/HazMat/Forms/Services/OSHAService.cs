/*
 * Keeps a copy of the guide data under the user's personal folder and serves a category tree read
 * from it. The constructor extracts the bundled data.zip resource into the OSHASafety2020 folder
 * when that folder is absent or has no subdirectories. GetRootSections returns a fixed in-code
 * list of top-level categories. GetChildSections turns a root's XML file into a list of document
 * entries, and GetContentByCategory reads the HTML page for one such entry. Every read method
 * builds its paths under _guideFolder, which only the constructor sets, so the extraction is
 * finished before any read can run.
 */
using OSHASafety;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Environment = System.Environment;
using Directory = System.IO.Directory;
using HazMat.Forms.Tools;

namespace HazMat.Forms.Services
{
    public class OSHAService
    {
        /// <summary>
        /// Absolute path of the extracted data folder. Child lists come from "&lt;DataPath&gt;.xml"
        /// directly under it, and pages come from "&lt;DataPath&gt;/&lt;Id&gt;.html" under it.
        /// </summary>
        private string _guideFolder;

        public OSHAService()
        {
            // SpecialFolder.Personal is the per-user documents location on the running platform,
            // so each install keeps its own copy of the data.
            string documentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var folder = Path.Combine(documentDirectory, "OSHASafety2020");

            var folderExists = Directory.Exists(folder);

            if (folderExists)
            {
                // Only subdirectories are counted. A folder that holds files but no subfolders is
                // treated like a missing one, because page content is read from per-part
                // subfolders and could not be found there.
                string[] dirs = Directory.GetDirectories(folder);
                if (dirs.Length == 0)
                {
                    // The recursive flag deletes any loose files as well, so the re-extraction
                    // below starts from an empty folder.
                    Directory.Delete(folder, true);
                    folderExists = false;
                }
            }

            if (!folderExists)
            {
                // The folder is created before extraction so the zip's top-level files have
                // somewhere to go even if no entry needs a subfolder.
                Directory.CreateDirectory(folder);

                // The resource stream is handed over to ExtractZipFile, which closes it when it is
                // done (it sets IsStreamOwner before Close), so it is not disposed here.
                var stream = App.Forms.Tools.ResourceUtils.GetResource("data.zip");
                // An empty password means no password is set on the archive. Entries keep their
                // relative paths, so "1910/x.html" in the zip lands at "<folder>/1910/x.html".
                ZipUtils.ExtractZipFile(stream, "", folder);
                Console.WriteLine("archive unziped");
            }

            // Set on both paths, whether the data was already there or was just extracted.
            _guideFolder = folder;
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change the entries freely. Each DataPath
        /// is the base name of an XML file in _guideFolder and of the subfolder that holds that
        /// part's pages. These roots carry no Id or Url, only what GetChildSections needs, and the
        /// list order is the order callers receive.
        /// </summary>
        public List<RegulationCategory> GetRootSections()
        {
            var sections = new List<RegulationCategory>();
            // The first seven entries have their own icons. The three maritime parts share one
            // icon but point to separate data files.
            sections.Add(new RegulationCategory()
            {
                Title = "1910 General Industry",
                DataPath = "1910",
                IconPath = "general_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1926 Construction",
                DataPath = "1926",
                IconPath = "construction_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1904 Recordkeeping",
                DataPath = "1904",
                IconPath = "recordkeeping_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1928 Agriculture",
                DataPath = "1928",
                IconPath = "agriculture_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1915 Maritime",
                DataPath = "1915",
                IconPath = "maritime_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1917 Maritime",
                DataPath = "1917",
                IconPath = "maritime_icon",
                Description = "OSHA Regulations"
            });
            sections.Add(new RegulationCategory()
            {
                Title = "1918 Maritime",
                DataPath = "1918",
                IconPath = "maritime_icon",
                Description = "OSHA Regulations"
            });

            // From here on, the entries differ only in DataPath and Title. All of them use the
            // generic book icon and the same description.
            sections.Add(new RegulationCategory() { DataPath = "1900", Title = "1900 - Reserved", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1901", Title = "1901 - Reserved", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1902", Title = "1902 - State Plans for the Development and Enforcement of State Standards", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1903", Title = "1903 - Inspections, Citations, and Proposed Penalties", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1905", Title = "1905 - Rules of Practice", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1906", Title = "1906 - Reserved", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1908", Title = "1908 - Consultation Agreements", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1911", Title = "1911 - Rules of Procedure for Promulgating, Modifying or Revoking OSHA Standards", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1912", Title = "1912 - Advisory Committees on Standards", IconPath = "book_icon", Description = "OSHA Regulations" });
            // DataPath is a plain string rather than a number, so this entry reads "1912a.xml" and
            // the "1912a" subfolder.
            sections.Add(new RegulationCategory() { DataPath = "1912a", Title = "1912a - National Advisory Committee on OSHA", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1913", Title = "1913 - Rules Concerning OSHA Access to Employee Medical Records", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1919", Title = "1919 - Gear Certification", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1920", Title = "1920 - Procedure for Variations under Longshoremen's Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1921", Title = "1921 - Rules of Practice in Enforcement under Section 41 of Longshoremen's Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1922", Title = "1922 - Investigational Hearings under Section 41 of the Longshoremen's and Harbor Workers' Compensation Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1924", Title = "1924 - Safety Standards Applicable to Workshops and Rehab.Facilities", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1925", Title = "1925 - Safety and Health Standards for Federal Service Contracts", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1927", Title = "1927 - Reserved", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1949", Title = "1949 - Office of Training and Education, OSHA", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1952", Title = "1952 - Approved State Plans for Enforcement of State Standards", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1953", Title = "1953 - Changes to State Plans", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1954", Title = "1954 - Procedures for the Eval. and Monitoring of Approved State Plans", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1955", Title = "1955 - Procedures for Withdrawl of Approval of State Plans", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1956", Title = "1956 - Plans for State and Local Government Employees without Approved Plans", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1960", Title = "1960 - Basic Program Elements for Federal Employees OSHA", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1975", Title = "1975 - Coverage of Employees under the Williams - Steiger OSHA 1970", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1977", Title = "1977 - Discrimination against Employees under OSHA Act of 1970", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1978", Title = "1978 - Procedures For The Handling Of Retaliation Complaints Under The Employee Protection Provision Of The Surface Transportation Assistance Act Of 1982(STAA), As Amended", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1979", Title = "1979 - Procedures for the Handling of Discrimination Complaints Under Section 519 of the Wendell H.Ford Aviation Investment and Reform Act for the 21ST Century", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1980", Title = "1980 - Procedures for the Handling of Discrimination Complaints Under Section 806 Of the Corporate and Criminal Fraud Accountability Act of 2002, Title VIII of the Sarbanes - Oxley Act of 2002", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1981", Title = "1981 - Procedures for the Handling of Discrimination Complaints Under Section 6 of The Pipeline Safety Improvement Act of 2002", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1982", Title = "1982 - Procedures For The Handling Of Retaliation Complaints Under The National Transit Systems Security Act And The Federal Railroad Safety Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1983", Title = "1983 - Procedures for the Handling of Retaliation Complaints Under Section 219 of The Consumer Product Safety Improvement Act of 2008", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1984", Title = "1984 - Procedures for the Handling of Retaliation Complaints Under Section 1558 of the Affordable Care Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1985", Title = "1985 - Procedures for Handling Retaliation Complaints Under the Employee Protection Provision of the Consumer Financial Protection Act of 2010", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1986", Title = "1986 - Procedures for the Handling of Retaliation Complaints Under the Employee Protection Provision of the Seaman's Protection Act (SPA), as Amended.", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1987", Title = "1987 - Procedures for Handling Retaliation Complaints Under Section 402 of the FDA Food Safety Modernization Act", IconPath = "book_icon", Description = "OSHA Regulations" });

            sections.Add(new RegulationCategory() { DataPath = "1988", Title = "1988 - Procedures for Handling Retaliation Complaints Under Section 31307 of the Moving Ahead for Progress in the 21ST Century Act(MAP - 21)", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "1990", Title = "1990 - Identification, Classification, and Regulation of Carcinogens", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2200", Title = "2200 - OSHA Review Commission", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2201", Title = "2201 - Regulations Implementing The Freedom of Information Act.", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2202", Title = "2202 - Reserved", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2203", Title = "2203 - Regulations Implementing The Government In the Sunshine Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2204", Title = "2204 - Implementation of the Equal Access to Justice Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2205", Title = "2205 - Enforcement of Nondiscrimination on the Basis of Disability in Programs or Activities Conducted by the Occupational Safety and Health Review Commission and in Accessibility of Commission Electronic and Information Technology", IconPath = "book_icon", Description = "OSHA Regulations" });
            sections.Add(new RegulationCategory() { DataPath = "2400", Title = "2400 - Regulations Implementing the Privacy Act", IconPath = "book_icon", Description = "OSHA Regulations" });
            return sections;
        }
        /// <summary>
        /// Reads and parses one XML file for each root, in root order, and concatenates the
        /// children into one flat list. Locking from GetChildSections is applied per root, so each
        /// part's own odd-indexed entries are locked.
        /// </summary>
        public List<RegulationCategory> GetAllSections()
        {
            var sections = new List<RegulationCategory>();
            var topics = GetRootSections();
            foreach (var part in topics)
            {
                // If any root's XML file is missing, File.ReadAllText throws
                // FileNotFoundException, which ends the whole call with no partial result.
                var items = GetChildSections(part);
                sections.AddRange(items);
            }
            return sections;
        }
        /// <summary>
        /// Reads "&lt;DataPath&gt;.xml" from the data folder and maps each SectionModel element to
        /// a leaf entry. Example: DataPath "1910" reads "&lt;_guideFolder&gt;/1910.xml".
        /// </summary>
        public List<RegulationCategory> GetChildSections(RegulationCategory parent)
        {
            var xmlContent = File.ReadAllText(Path.Combine(_guideFolder, parent.DataPath + ".xml"));
            var document = XDocument.Parse(xmlContent).Document;
            // The expected shape is a root ArrayOfSectionModel element with SectionModel children.
            // If the root has another name, Element returns null and the Elements call throws.
            var sectionElements = document.Element("ArrayOfSectionModel").Elements("SectionModel").ToArray();

            // Every SectionModel needs Title, Id and Url child elements, because .Value is read on
            // each without a null check. Children copy the parent's DataPath so
            // GetContentByCategory can find their subfolder, and they are marked as leaves with
            // HasChildren false.
            var lst = sectionElements.Select(item => new RegulationCategory()
            {
                Title = item.Element("Title").Value,
                Id = item.Element("Id").Value,
                Url = item.Element("Url").Value,
                HasChildren = false,
                IconPath = "document",
                Description = "",
                DataPath = parent.DataPath
            });

            // Select is lazy. Materializing here is what makes the Locked and IconPath changes
            // below stick, since enumerating the query again would build fresh objects without
            // them.
            var items = lst.ToList();
            // Locking only happens when the app is not activated and there are at least two
            // entries. A single child is never locked.
            if (items.Count > 1 && !AppActivator.IsActivated())
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    // Entries at odd indices are locked. With five entries, indices 1 and 3 get
                    // Locked with the "lock" icon, while indices 0, 2 and 4 stay open.
                    var n = i % 2;
                    if (n != 0)
                    {
                        item.Locked = true;
                        item.IconPath = "lock";
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Builds "&lt;_guideFolder&gt;/&lt;DataPath&gt;/&lt;Id&gt;.html" and returns the whole
        /// file as a string. Example: DataPath "1910" with Id "abc" reads "1910/abc.html". A root
        /// category has no Id, so it gives a path ending in ".html".
        /// </summary>
        public string GetContentByCategory(RegulationCategory category)
        {
            var fileName = Path.Combine(_guideFolder, category.DataPath + "/" + category.Id + ".html");
            var content = File.ReadAllText(fileName);
            return content;
        }
    }
}
