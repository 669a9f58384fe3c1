#!/usr/bin/env python3
"""Stands in for Xamarin.Android's resource build step: Debian's aapt makes R from the app's
Resources/ and Properties/AndroidManifest.xml, and its ids are written as a designer partial of
the app's Resource class, for the kinds and names that the existing designer files don't hold.
The referenced libraries' Resources/ are merged in (as overlays, after the app's), and the
partial gets UpdateIdValues, which sets every field of the libraries' Resource classes to the
app's id for that name, as Xamarin.Android's generated app designer does.

usage: resource-designer.py PROJECT_DIR DESIGNER_NAMESPACE OUTPUT_FILE [LIBRARY_PROJECT_DIR...]
"""
import glob
import os
import re
import shutil
import subprocess
import sys
import tempfile

FRAMEWORK = "/usr/share/android-framework-res/framework-res.apk"
KINDS = {"id": "Id", "layout": "Layout", "string": "String", "color": "Color", "drawable": "Drawable",
         "menu": "Menu", "style": "Style", "array": "Array", "dimen": "Dimension", "anim": "Animation",
         "animator": "Animator", "attr": "Attribute", "xml": "Xml", "raw": "Raw", "font": "Font",
         "integer": "Integer", "bool": "Boolean", "plurals": "Plurals", "styleable": "Styleable"}
FILE_KINDS = {"layout", "drawable", "menu", "anim", "animator", "xml", "raw", "font"}


def existing_designer(project, namespace):
    """Kinds the checked-in designer files declare: kind -> (is_partial, {name: value})."""
    held = {}
    for path in glob.glob(os.path.join(project, "src", "**", "*esigner.cs"), recursive=True):
        text = open(path, encoding="utf-8-sig").read()
        if "namespace " + namespace not in text:
            continue
        kind = None
        for line in text.splitlines():
            m = re.match(r"\s*public (partial )?class (\w+)", line)
            if m and m.group(2) != "Resource":
                kind = m.group(2)
                partial, names = held.get(kind, (True, {}))
                held[kind] = (partial and bool(m.group(1)), names)
                continue
            m = re.match(r"\s*public (?:const|static) int (\w+)(?: = (\d+))?", line)
            if m and kind:
                held[kind][1][m.group(1)] = int(m.group(2) or -1)
    return held


def library_designer(project):
    """A library's Resource class: (namespace, [(kind, field name)])."""
    namespace, kind, rows = None, None, []
    for path in glob.glob(os.path.join(project, "src", "**", "*esigner.cs"), recursive=True):
        for line in open(path, encoding="utf-8-sig"):
            m = re.match(r"namespace ([\w.]+)", line)
            if m:
                namespace = m.group(1)
            m = re.match(r"\s*public (?:partial )?class (\w+)", line)
            if m and m.group(1) != "Resource":
                kind = m.group(1)
            m = re.match(r"\s*public static int(?:\[\])? (\w+)", line)
            if m and kind:
                rows.append((kind, m.group(1)))
    return namespace, rows


def copy_resources(res, copy, original):
    """Lower-cased copies for aapt; original maps (kind, lower-case name) to the name as written."""
    for path in glob.glob(os.path.join(res, "**", "*"), recursive=True):
        if os.path.isdir(path):
            continue
        rel = os.path.relpath(path, res)
        folder, name = os.path.split(rel)
        base = os.path.splitext(name)[0]
        original[(folder.split("-")[0], base.lower())] = base
        target = os.path.join(copy, folder, name.lower())
        os.makedirs(os.path.dirname(target), exist_ok=True)
        if name.endswith(".xml"):
            text = open(path, encoding="utf-8").read()
            text = re.sub(r"@(\+?)(layout|drawable|menu|anim|animator|xml|raw|font)/(\w+)",
                          lambda m: "@" + m.group(1) + m.group(2) + "/" + m.group(3).lower(), text)
            open(target, "w", encoding="utf-8").write(text)
        else:
            shutil.copyfile(path, target)


def main():
    project, namespace, output = sys.argv[1:4]
    libraries = sys.argv[4:]
    work = tempfile.mkdtemp()
    try:
        original = {}
        sources = []
        for i, source in enumerate([project] + libraries):
            copy = os.path.join(work, "res%d" % i)
            copy_resources(os.path.join(source, "Resources"), copy, original)
            sources += ["-S", copy]
        gen = os.path.join(work, "gen")
        os.makedirs(gen)
        subprocess.run(["aapt", "package", "-f", "-m", "-J", gen, "-M",
                        os.path.join(project, "Properties", "AndroidManifest.xml"),
                        "--auto-add-overlay"] + sources + ["-I", FRAMEWORK], check=True)
        r_java = glob.glob(os.path.join(gen, "**", "R.java"), recursive=True)[0]
        fields = {}
        kind = None
        array = None
        for line in open(r_java, encoding="utf-8"):
            m = re.match(r"\s*public static final class (\w+)", line)
            if m:
                kind = m.group(1)
                continue
            m = re.match(r"\s*public static final int\[\] (\w+) = \{", line)
            if m and kind in KINDS:
                array = []
                fields.setdefault(KINDS[kind], []).append((m.group(1), array))
                continue
            if array is not None:
                array += [int(v, 16) for v in re.findall(r"0x[0-9a-f]+", line)]
                if "};" in line:
                    array = None
                continue
            m = re.match(r"\s*public static final int (\w+) ?= ?(0x[0-9a-f]+|\d+);", line)
            if m and kind in KINDS:
                name = m.group(1)
                if kind in FILE_KINDS:
                    name = original.get((kind, name), name)
                fields.setdefault(KINDS[kind], []).append((name, int(m.group(2), 0)))
    finally:
        shutil.rmtree(work)

    held = existing_designer(project, namespace)
    out = ["#pragma warning disable 1591", "",
           "[assembly: global::Android.Runtime.ResourceDesignerAttribute(\"%s.Resource\", IsApplication=true)]" % namespace,
           "", "namespace %s" % namespace, "{",
           "\tpublic partial class Resource", "\t{"]
    app = {kind: set(names) for kind, (partial, names) in held.items()}
    body = []
    for kind in sorted(fields):
        partial, names = held.get(kind, (True, {}))
        if not partial:
            continue
        rows = [(n, v) for n, v in sorted(fields[kind]) if n not in names]
        if not rows:
            continue
        app.setdefault(kind, set()).update(n for n, v in rows)
        # an id aapt gives a new name must not be one that the checked-in files hold in this kind
        taken = set(names.values()) if kind != "Styleable" else set()
        top = max(taken | {v for n, v in rows if isinstance(v, int)}, default=0)
        body += ["\t\t", "\t\tpublic partial class %s" % kind, "\t\t{"]
        for name, value in rows:
            if isinstance(value, list):
                body += ["\t\t\t", "\t\t\t// aapt resource value: { %s }" % ", ".join("0x%x" % v for v in value),
                         "\t\t\tpublic static int[] %s = new int[] {" % name,
                         ",\n".join("\t\t\t\t\t%d" % v for v in value) + "};"]
                continue
            if value in taken:
                top += 1
                value = top
            body += ["\t\t\t", "\t\t\t// aapt resource value: %s" % ("0x%x" % value if kind != "Styleable" else value),
                     "\t\t\tpublic const int %s = %d;" % (name, value)]
        body += ["\t\t}"]
    updates = []
    for library in libraries:
        library_namespace, rows = library_designer(library)
        updates += ["\t\t\tglobal::%s.Resource.%s.%s = global::%s.Resource.%s.%s;"
                    % (library_namespace, kind, name, namespace, kind, name)
                    for kind, name in rows if name in app.get(kind, ())]
    if updates:
        out += ["\t\t", "\t\tpublic static void UpdateIdValues()", "\t\t{"] + updates + ["\t\t}"]
    out += body + ["\t}", "}", "#pragma warning restore 1591", ""]
    os.makedirs(os.path.dirname(os.path.abspath(output)), exist_ok=True)
    open(output, "w", encoding="utf-8").write("\n".join(out))


if __name__ == "__main__":
    main()
